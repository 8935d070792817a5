/*
 * Relays events from the game-info entity to the rest of the game. Link registers six listeners,
 * builds a line view with its own copy of the dotted material, and stores the game service. Slice
 * and state changes become UI events, and tips draw lines or spawn a dart. A failed shield
 * purchase raises an invalid-item event, and a vibrate request triggers vibration and then
 * destroys its entity. On teardown, RemoveLink unregisters everything and unlinks before the
 * GameObject is destroyed.
 */
using Entitas;
using Entitas.Unity;
using BralaVik;
using UnityEngine;

public class GameInfoView : MonoBehaviour, IView, ISliceInfoListener, IGameInfoTeardownListener, IStateInfoListener, IGameTipsListener
    ,IItemShieldListener,IVibrateListener
{
    #region member
    LineCompView lineView;
    public GameObject DeadDart;
    IGameService _GameService;
    float VibrateTime;
    Impact VibrateImpact;
    #endregion

    #region life
    public virtual void Link(IEntity entity, IContext context)
    {
        this.gameObject.Link(entity, context);
        GameInfoEntity newEntity = (GameInfoEntity)entity;

        //添加监听
        newEntity.AddSliceInfoListener(this);
        newEntity.AddStateInfoListener(this);
        newEntity.AddGameInfoTeardownListener(this);
        newEntity.AddGameTipsListener(this);
        newEntity.AddItemShieldListener(this);
        newEntity.AddVibrateListener(this);

        // _GameService is assigned after the listeners are added, so OnVibrate can rely on it only
        // for callbacks that arrive after Link returns.
        Init();
        _GameService = Services.Singleton.GameService;
    }

    void Init()
    {
        lineView = new LineCompView();
        Material dotMat = (Material)(GameBattleResource.BattleResource.GetAsset("M_DotLine"));
        // Instantiate copies the dotted material, so the line view works on its own material
        // rather than the loaded asset.
        Material mat = GameObject.Instantiate(dotMat);
        lineView.Init(mat,this, -3);

    }

    void FixedUpdate()
    {
    }

    protected void Destroyed()
    {
        // Only destroys the object. Unlinking and listener removal happen in RemoveLink, which
        // OnTeardown calls first.
        Destroy(this.gameObject);
    }
    public void OnTeardown(GameInfoEntity entity)
    {
        RemoveLink(entity);
        Destroyed();
    }
    /// <summary>
    /// All six listeners registered in Link are removed here, along with the GameObject link.
    /// </summary>
    public void RemoveLink(GameInfoEntity entity)
    {
        //移除监听
        entity.RemoveSliceInfoListener(this);
        entity.RemoveStateInfoListener(this);
        entity.RemoveGameInfoTeardownListener(this);
        entity.RemoveGameTipsListener(this);
        entity.RemoveItemShieldListener(this);
        entity.RemoveVibrateListener(this);
        this.gameObject.Unlink();
    }
    #endregion

    public void OnSliceInfo(GameInfoEntity entity, float CurrentArea, float TotalArea)
    {
        GameEntry.Event.Fire(this, new GameInfoToUIEvent(CurrentArea, TotalArea));
    }

    public void OnStateInfo(GameInfoEntity entity,BattleState State)
    {
        // The services are notified of the new state before the UI event is fired.
        Services.Singleton.OnStateInfo(State);
        GameEntry.Event.Fire(this, new GameStateToUIEvent( State));
    }


    public void OnGameTips(GameInfoEntity entity, TipsInfo TipInfo)
    {
        // Only these four tip types have an effect. Any other ShowType is ignored.
        if(TipInfo.ShowType==TipsType.Waringline)
        {
            lineView.ShowDotLine(TipInfo.Start, TipInfo.End); 
        }
        else if(TipInfo.ShowType == TipsType.SlashRay)
        {
            lineView.ShowSlashLine(TipInfo.Start, TipInfo.End);
            
        }
        else if (TipInfo.ShowType == TipsType.SlashRay_Power)
        {
            lineView.ShowPowerLine(TipInfo.Start, TipInfo.End);
            
        }
        else if(TipInfo.ShowType == TipsType.DeadDart)
        {
            GameObject dart= GameObject.Instantiate(DeadDart);
            // The dart is parented to this object, so it is destroyed along with it. Only the
            // tip's Start point is used, placed at EffectZ.
            dart.transform.parent =this.gameObject.transform;
            dart.transform.position = new Vector3(TipInfo.Start.x, TipInfo.Start.y,ZCollection.EffectZ);

        }
    }

    public void OnItemShield(GameInfoEntity entity, bool Add,int Count)
    {
        // Only a failed shield add raises an event, carrying 1 and the count. A successful add
        // does nothing here.
        if(!Add)
        {
            //buy Failed 因为dead
          
            GameEntry.Event.Fire(this,new BattleItemInvalidEvent(1, Count));
           
        }
    }

    public void OnVibrate(GameInfoEntity entity, float Time, Impact Impact)
    {
        VibrateTime= Time;
        VibrateImpact = Impact;
        _GameService.TriggerVibrate(VibrateImpact);
       
        // The vibrate entity is destroyed after use, so each vibrate request triggers vibration
        // once.
        entity.Destroy();
    }
}
