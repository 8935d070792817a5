/*
 * Moves a trail effect with a render entity and emits particles on each position change. Link
 * registers for position, destroyed and teardown events and subscribes to game-to-view messages.
 * Power on and off messages swap which trail object is active and re-cache its trail and particle
 * components. Destroy and teardown remove the listeners, then unsubscribe, unlink the object and
 * destroy it.
 */
using Entitas;
using Entitas.Unity;
using BralaVik;
using static BralaVik.GameBattleResource;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;

public class TrailView : MonoBehaviour, IView, IRenderPositionListener, IRenderDestroyedListener, IRenderTeardownListener
{
    public GameObject NormalTrail;
    public GameObject PowerTrail;
    private SmoothTrail _mSmooth;
    private ParticleSystem _bubble;
    public int EmitNum = 3;
    private bool _isNormal = true;
    
    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        // The normal trail's components are cached first and stay in use until a power message
        // swaps them.
        _mSmooth = NormalTrail.GetComponent<SmoothTrail>();
        _bubble = NormalTrail.GetComponentInChildren<ParticleSystem>();
        var trailSmoothEntity = (RenderEntity) entity;
        trailSmoothEntity.AddRenderPositionListener(this);
        trailSmoothEntity.AddRenderDestroyedListener(this);
        trailSmoothEntity.AddRenderTeardownListener(this);
        var position = trailSmoothEntity.position.Position;
        transform.position = position;
        _mSmooth.Emit = true;
        
        GameEntry.Event.Subscribe(GameToViewEvent.EventId, OnGameMessage);
    }

    private void OnGameMessage(object sender, GameFramework.Event.GameEventArgs e)
    {
        var evt = (GameToViewEvent) e;
        if (evt == null)
            return;
        // Messages other than PowerOn and PowerOff are ignored.
        if (evt.viewInfo == GameToViewInfo.PowerOn)
        {
            _isNormal = false;
            NormalTrail.SetActive(false);
            PowerTrail.SetActive(true);
            _mSmooth = PowerTrail.GetComponent<SmoothTrail>();
            _bubble = PowerTrail.GetComponentInChildren<ParticleSystem>();

        }
        else if (evt.viewInfo == GameToViewInfo.PowerOff)
        {
            _isNormal = true;
            NormalTrail.SetActive(true);
            PowerTrail.SetActive(false);
            _mSmooth = NormalTrail.GetComponent<SmoothTrail>();
            _bubble = NormalTrail.GetComponentInChildren<ParticleSystem>();
        }
    }
    
    public virtual void OnPosition(RenderEntity entity, Vector2 value)
    {
        transform.position = value;
        _mSmooth.Emit = true;
        // Each position update emits EmitNum particles, 3 by default, from the current trail's
        // particle system.
        _bubble.Emit(EmitNum);
    }

    public virtual void OnDestroyed(RenderEntity entity, DestroyType type)
    {
        entity.RemoveRenderDestroyedListener(this);
        entity.RemoveRenderPositionListener(this);
        entity.RemoveRenderTeardownListener(this);
        Destroyed();
    }

    protected void Destroyed()
    {
        // Without this, the handler would stay registered on the event system after the object is
        // destroyed.
        GameEntry.Event.Unsubscribe(GameToViewEvent.EventId, OnGameMessage);
        gameObject.Unlink();
        Object.Destroy(gameObject);
    }

    public void OnTeardown(RenderEntity entity)
    {
        entity.RemoveRenderDestroyedListener(this);
        entity.RemoveRenderPositionListener(this);
        entity.RemoveRenderTeardownListener(this);
        Destroyed();
    }
}
