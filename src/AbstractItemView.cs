/*
 * Binds a Unity GameObject to a GameEntity and removes it when that entity is destroyed or torn
 * down. Link registers the view for both events. Either callback unregisters both listeners and
 * then calls Destroyed, which unlinks and destroys the GameObject, so the view stops getting
 * events from that entity.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;
using iSlash;

public abstract class AbstractItemView : MonoBehaviour, IView, IGameDestroyedListener, IGameTeardownListener
{

    #region life

    public virtual void Link(IEntity entity, IContext context)
    {
        // The explicit cast throws InvalidCastException if the entity is not a GameEntity, and
        // that happens before anything is linked or registered.
        GameEntity newEntity = (GameEntity)entity;
        this.gameObject.Link(newEntity, context);
        //添加监听
        newEntity.AddGameDestroyedListener(this);
        newEntity.AddGameTeardownListener(this);
      
    }

    public virtual void Destroyed()
    {
        this.gameObject.Unlink();
        Destroy(this.gameObject);
    }

    public virtual void OnDestroyed(GameEntity entity, DestroyType type)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
     
    }
    public virtual void OnTeardown(GameEntity entity)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
     
    }
    #endregion
}
