/*
 * Draws an animated electric line between the two pod entities named by the linked entity's
 * electric component. Link caches both pod positions and draws the line once. Update scrolls the
 * line's texture every frame, compares the pods' current positions with the cache, and redraws
 * only when either pod has moved. Destroyed clears _context, which stops that tracking until the
 * GameObject is removed.
 */
using Entitas;
using Entitas.Unity;
using BralaVik;
using UnityEngine;

public class ElectricView : MonoBehaviour, IView, IGameDestroyedListener, IGameTeardownListener
{
    GameEntity _entity;
    GameContext _context;
    AnimationLine line;
    public float TextureScrollSpeed = 4.0f;
    Vector2 _pod1Position = Vector2.zero;
    Vector2 _pod2Position = Vector2.zero;

    #region life
    public void Link(IEntity entity, IContext context)
    {
        this.gameObject.Link(entity, context);
        _entity = (GameEntity)entity;
        _entity.AddGameTeardownListener(this);
        _entity.AddGameDestroyedListener(this);
        _context = (GameContext)context;
        //入参
        TextureScrollSpeed = 2.0f;

        Material mat = (Material)(GameBattleResource.BattleResource.GetAsset("M_Electric"));
        line = new AnimationLine(mat, 0.3f, null, 0.2f, this.gameObject, true);


        // The pods are looked up by the IDs stored in the electric component, so both pod entities
        // must exist in the context when Link runs.
        GameEntity pod1 = (GameEntity)_context.GetEntityWithID(_entity.electric.PodComponentID1);
        GameEntity pod2 = (GameEntity)_context.GetEntityWithID(_entity.electric.PodComponentID2);
        _pod1Position = pod1.position.Position;
        _pod2Position = pod2.position.Position;
        SetPosition();
     
    }
    void SetPosition()
    {
        // Builds a two-point polyline with z forced to EffectZ, so the line always sits at the
        // effect depth whatever z the pod positions would give.
        Vector3[] pArr = new Vector3[2];
        pArr[0] = _pod1Position;
        pArr[0].z = ZCollection.EffectZ;
        pArr[1] = _pod2Position;
        pArr[1].z = ZCollection.EffectZ;
        line.Show(pArr);
    }
    void Update()
    {
        // Shifts the texture left by deltaTime times speed each frame. For example, at speed 2 and
        // 60 fps it moves about 0.033 per frame.
        line.WhiteMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * TextureScrollSpeed, 0);
        // _context is null only after Destroyed, so the texture keeps scrolling while pod tracking
        // is skipped.
        if (_context == null)
            return;
        GameEntity pod1 = (GameEntity)_context.GetEntityWithID(_entity.electric.PodComponentID1);
        GameEntity pod2 = (GameEntity)_context.GetEntityWithID(_entity.electric.PodComponentID2);

        // Skips the rebuild when neither pod has moved since the last draw.
        if (_pod1Position == pod1.position.Position && _pod2Position == pod2.position.Position)
            return;
        _pod1Position = pod1.position.Position;
        _pod2Position = pod2.position.Position;
        SetPosition();
    }
    protected void Destroyed()
    {
        _context = null;
        this.gameObject.Unlink();
        Destroy(this.gameObject);
    }
    //IGameTeardownListener
    public void OnTeardown(GameEntity entity)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
      
    }
    #endregion

    #region IGameDestroyedListener

    public void OnDestroyed(GameEntity entity, DestroyType type)
    {
        entity.RemoveGameDestroyedListener(this);
        entity.RemoveGameTeardownListener(this);
        Destroyed();
      
    }
    #endregion
}
