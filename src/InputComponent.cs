/*
 * Input-context component holding a single Vector2 value per entity.
 */
using Entitas;
using UnityEngine;

[Input]
public sealed class InputComponent : IComponent
{
    public Vector2 value;
}
