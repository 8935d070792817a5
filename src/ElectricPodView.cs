/*
 * Mirrors a game entity's position onto its GameObject and removes the object when the entity is
 * destroyed or torn down. Link subscribes to three events and sets the starting position. Both end
 * events unsubscribe the same three listeners and then call Destroyed, which unlinks and destroys
 * the object, so neither path leaves callbacks into it.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;

public class ElectricPodView : MonoBehaviour, IView, IGamePositionListener, IGameDestroyedListener, IGameTeardownListener
{
    private GameEntity entity;

    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        var e = (GameEntity)entity;
        this.entity = e;
        e.AddGamePositionListener(this);
        e.AddGameDestroyedListener(this);
        e.AddGameTeardownListener(this);

        var position = e.position.Position;
        transform.position = position;
    }

    public virtual void OnPosition(GameEntity entity, Vector2 value)
    {
        // Depth is pinned at -1 on every update.
        transform.position = new Vector3(value.x, value.y, -1f);
    }

    /// <summary>
    /// Unlink comes before Destroy, so the entity-to-object link is cut while the object still
    /// exists.
    /// </summary>
    protected void Destroyed()
    {
        gameObject.Unlink();
        GameObject.Destroy(this.gameObject);
    }

    public void OnTeardown(GameEntity entity)
    {
        entity.RemoveGameDestroyedListener(this, true);
        entity.RemoveGamePositionListener(this,true);
        entity.RemoveGameTeardownListener(this, true);
        Destroyed();
    }

    public void OnDestroyed(GameEntity entity, DestroyType type)
    {
        entity.RemoveGameDestroyedListener(this, true);
        entity.RemoveGamePositionListener(this, true);
        entity.RemoveGameTeardownListener(this, true);
        Destroyed();
    }
}
