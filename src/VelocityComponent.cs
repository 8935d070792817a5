/*
 * A game component storing a two-dimensional Unity vector Value.
 */
using Entitas.CodeGeneration.Attributes;
using UnityEngine;


[Game]
public class VelocityComponent : Entitas.IComponent {
    public Vector2 Value;
}
