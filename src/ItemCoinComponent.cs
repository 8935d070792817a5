/*
 * Render-context component holding one integer, number.
 */
using Entitas;

[Render]
public class ItemCoinComponent : IComponent
{
    public int number;
}
