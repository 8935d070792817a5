/*
 * Binds a dart entity to its GameObject. Link subscribes this view to six entity events, places
 * the object, records its starting tint and turns the child trail on or off by dart type. Position
 * events move the object at z = -1, color events tween the tint to a color and back to the
 * recorded one, and effect events play matching child particle systems. Destroy and teardown
 * events both unsubscribe from every event and destroy the object. A bomb destroy first spawns a
 * split effect and explodes the object into pieces, and cut events slice it along the given line.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;
using DG.Tweening;
using BralaVik;
using static BralaVik.GameBattleResource;
using PigeonCoopToolkit.Effects.Trails;
using static BralaVik.Logic;
using iSlash;

[RequireComponent(typeof(CircleCollider2D))]
[RequireComponent(typeof(Slicer2D))]
public class DartView : MonoBehaviour, IView, IGamePositionListener, IGameDestroyedListener, IGameTeardownListener, ICutInfoListener,IDartEffectListener,IDartColorListener
{
    private SliceCompView _sliceCompComponent;
    /// <summary>
    /// Captured in Link from the SpriteRenderer, or else from the MeshRenderer material.
    /// OnDartColor fades back to this value, and it stays the default color when neither renderer
    /// exists.
    /// </summary>
    private Color _oldColor;
  
    public virtual void Link(IEntity entity, IContext context)
    {
        gameObject.Link(entity, context);
        var e = (GameEntity)entity;

        e.AddGamePositionListener(this);
        e.AddGameDestroyedListener(this);
        e.AddGameTeardownListener(this);
        e.AddDartEffectListener(this);
        e.AddDartColorListener(this);
        e.AddCutInfoListener(this);

        // One slicer helper per link, shared by OnDestroyed and OnCutInfo.
        _sliceCompComponent = new SliceCompView();

        var position = e.position.Position;
        transform.position = position;
        // SliceCompView looks up Slicer2D on this object and does nothing when it is missing, so
        // it is ensured here.
        gameObject.GetOrAddComponent<Slicer2D>(); 
        gameObject.GetOrAddComponent<CircleCollider2D>();

        var spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            _oldColor = spriteRenderer.color;
        }
        else
        {
            var meshRenderder = GetComponent<MeshRenderer>();
            if (meshRenderder != null)
            {
                _oldColor = meshRenderder.material.color;
            }
        }

        levelDartData dardData = Sharpes.GetDardData(e.dartInfo.TableID);
        SmoothTrail trail = GetComponentInChildren<SmoothTrail>();
        if (trail != null)
        {
            // Dragon and DragonChild darts emit no trail, and every other type does.
            if (dardData.DartType == (int)DartType.Dragon || dardData.DartType == (int)DartType.DragonChild)
            {
                trail.Emit = false;
            }
            else
            {
                trail.Emit = true;
            }           
        }
    }

    public virtual void OnPosition(GameEntity entity, Vector2 value)
    {
        // Depth is pinned at -1 on every position update, whatever z the entity implies.
        transform.position = new Vector3(value.x, value.y, -1f);
    }

    protected void Destroyed()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void OnTeardown(GameEntity entity)
    {
        // Unsubscribing before destroying stops the entity from calling back into a view whose
        // object is gone.
        unRegister(entity);
        Destroyed();
    }

    public void unRegister(GameEntity entity)
    {
        gameObject.Unlink();
        entity.RemoveGameDestroyedListener(this,true);
        entity.RemoveGamePositionListener(this,true);
        entity.RemoveGameTeardownListener(this,true);
        entity.RemoveCutInfoListener(this, true);
        entity.RemoveDartEffectListener(this, true);
        entity.RemoveDartColorListener(this, true);
    }
    public void OnDestroyed(GameEntity entity, DestroyType type)
    {
        unRegister(entity);
        if (type == DestroyType.BombDestroy)
        {
            // The split effect is parented to the dart's parent, not the dart, so it outlives the
            // Destroyed call below. It sits at the dart's local x and y on the effect depth.
            GameObject prefab = (GameObject)BattleResource.GetAsset("P_DartSplitEffect");
            GameObject dartSplitEffect = GameObject.Instantiate(prefab);
            dartSplitEffect.transform.SetParent(this.gameObject.transform.parent);
            dartSplitEffect.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, ZCollection.EffectZ);
            // This strips DartView from this object and spawns physics pieces before the object
            // itself is destroyed.
            _sliceCompComponent.Slice(this.gameObject);
        }
        Destroyed();
    }

    public void OnCutInfo(GameEntity entity, iSlash.ShapePoint[] shapePoints1, iSlash.ShapePoint[] shapePoints2, Vector2 point1, Vector2 point2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut, float cutInverval)
    {
        if (_sliceCompComponent != null)
        {
            // Only the two cut points are used; the shape arrays, side flags and interval are
            // ignored here.
            _sliceCompComponent.Slice(point1, point2, this.gameObject);
        }
    }

    public void OnDartEffect(GameEntity entity, string EffectNodeName)
    {
        var particleSystemArray = GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystemArray)
        {
            // Every child particle system with a matching object name is played, so several may
            // fire at once, and a name that matches none does nothing.
            if (particleSystem.gameObject.name == EffectNodeName)
            {
                particleSystem.Play();
            }
        }
    }

    public void OnDartColor(GameEntity entity, Color Color, float IntervalTime)
    {
        // Update mode true makes the sequence run on unscaled time, so the flash still plays while
        // the time scale is 0.
        Sequence sequence = DOTween.Sequence();
        sequence.SetUpdate(true);
        var spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer != null)
        {
            // Fades to the color in 0.5 s, holds for IntervalTime, then returns to _oldColor in
            // 0.2 s. With IntervalTime 1 the whole flash lasts 1.7 s.
            sequence.Append(spriteRenderer.DOColor(Color, 0.5f));
            sequence.AppendInterval(IntervalTime);
            sequence.Append(spriteRenderer.DOColor(_oldColor, 0.2f));
        }
        else
        {
            var meshRenderder = GetComponent<MeshRenderer>();
            if (meshRenderder != null)
            {
                sequence.Append(meshRenderder.material.DOColor(Color, 0.5f));
                sequence.AppendInterval(IntervalTime);
                sequence.Append(meshRenderder.material.DOColor(_oldColor, 0.2f));
            }
        }
    }

}
