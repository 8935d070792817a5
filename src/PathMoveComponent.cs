/*
 * Path movement state: speed, a Vector2 point list, the current target index and a status.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

[Game]
public class PathMoveComponent : IComponent
{
    public float Speed;
    public List<Vector2> Path;
    public int CurrTargetPathIndex;
    public MoveFromToStatus Status;
}
