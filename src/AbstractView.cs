/*
 * Base Unity view that links its GameObject to an Entitas game entity and listens for that
 * entity's destroyed and teardown events; either event unregisters both listeners, then unlinks
 * and destroys the GameObject through the overridable Destroyed.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;

public abstract class AbstractView : MonoBehaviour, IView, IGameDestroyedListener,IGameTeardownListener
{

    public virtual void Link(IEntity entity, Entitas.IContext context)
    {
        GameEntity gameEntity = entity as GameEntity;
        gameObject.Link(gameEntity, context);
        gameEntity.AddGameDestroyedListener(this);
        gameEntity.AddGameTeardownListener(this);
    }

    public virtual void Destroyed()
    {
        gameObject.Unlink();
        Destroy(gameObject);
    }

    public virtual void OnDestroyed(GameEntity entity, DestroyType type)
    {
        // Both events share this cleanup, so each removes both listeners to keep the other one
        // from reaching a view that is being destroyed.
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
}
