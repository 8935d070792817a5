/*
 * Game component with a table id and an initial Vector2 position.
 */
using Entitas;
using UnityEngine;

[Game]
public class ItemBonusComponent : IComponent
{
    public int TableID;
    public Vector2 InitPosition;
}
