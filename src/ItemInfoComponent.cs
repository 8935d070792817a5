/*
 * String ID with a non-unique index, plus its ItemInfo.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ItemInfoComponent : IComponent
{
    [EntityIndex]
    public string ID;
    public ItemInfo Info;
}
