/*
 * Coin view whose four lifecycle overrides each pass the same arguments straight to AbstractView,
 * so all linking and teardown behaviour comes from that base class.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;
using iSlash;

public class CoinView : AbstractView
{

 

    #region life

    public override void Link(IEntity entity, IContext context)
    {
        base.Link(entity, context);
    }

    public override void Destroyed()
    {
        base.Destroyed();
    }

    public override void OnDestroyed(GameEntity entity, DestroyType type)
    {
        base.OnDestroyed(entity,type);
    }
    public override void OnTeardown(GameEntity entity)
    {
        base.OnTeardown(entity);
    }
    #endregion
}
