/*
 * Places a render entity's effect at its position on the effect depth, rotated by its heading when
 * it has one, and listens for its destroy and teardown. A destroy unsubscribes and unlinks but
 * keeps the object for five more seconds, until a TimeRemover destroys it. A teardown does the
 * same cleanup and destroys the object at once.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;

public class EffectView : MonoBehaviour, IView, IRenderTeardownListener,IRenderDestroyedListener{

    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        var e = (RenderEntity)entity;
        e.AddRenderTeardownListener(this);
        e.AddRenderDestroyedListener(this);

        var position = e.position.Position;
        this.transform.position = new Vector3(position.x, position.y, ZCollection.EffectZ);

        if (e.hasHeading)
        {
            // The heading is offset by 90 degrees about z, so heading 0 gives a rotation of 90.
            this.transform.localRotation = Quaternion.Euler(0f, 0f, e.heading.Value + 90f);
        }
    }

    public virtual void OnDestroyed(RenderEntity entity, DestroyType type)
    {
        entity.RemoveRenderDestroyedListener(this,true);
        entity.RemoveRenderTeardownListener(this ,true);
        gameObject.Unlink();
        // The 5 s delay gives the effect time to finish playing after the entity is gone, and
        // Destroyed runs when the remover fires.
        TimeRemover removerer = gameObject.AddComponent<TimeRemover>();
        removerer.Duration = 5f;
        removerer.Handler += Destroyed;
    }

    protected void Destroyed()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void OnTeardown(RenderEntity entity)
    {
        entity.RemoveRenderDestroyedListener(this, true);
        entity.RemoveRenderTeardownListener(this, true);
        gameObject.Unlink();
        Destroyed();
    }
}
