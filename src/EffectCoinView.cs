/*
 * After the base linking and placement, shows the entity's coin amount with a leading plus sign,
 * e.g. 25 becomes "+25".
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;

public class EffectCoinView : EffectView
{
    public TextMesh CoinTextMesh;

    public override void Link(IEntity entity, IContext context)
    {
        base.Link(entity,context);
        var e = (RenderEntity)entity;
        CoinTextMesh.text = string.Format("+{0}",e.itemCoin.number);
    }
}
