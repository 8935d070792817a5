using Entitas;
using Entitas.CodeGeneration.Attributes;
using iSlash;
using GameFramework;
using System.Collections.Generic;
using UnityEngine;

[Input, Game]
public class CleanComponent : IComponent
{
}

[Input]
public class InputComponent : IComponent
{
    public Vector2 value;
}

[Input, Unique]
public class IntersectionComponent : IComponent
{
    public List<IntersectionPoint> IntList;
    public IntersectionPoint LastPoint;
}

[Input]
public class InputTeardownListenerComponent : IComponent
{
    public List<IInputTeardownListener> value;
}
