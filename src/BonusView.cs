/*
 * Drives a dropped bonus item on screen. Link reads the entity's itemBonus data, places and sizes
 * the icon and plays the "DropItem_Start" tween; OnInDone and OnOutDone are public tween
 * callbacks, and OnInDone starts the drift that Update applies each frame. A touch on the item
 * through EasyTouch stops the drift, plays the press tween and fires a use-item event. Drifting
 * out of the camera view, or OnOutDone, marks the entity destroyed instead. The isActive,
 * isSelected and isMove flags are shared by the touch handler, Update and the tween callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using BralaVik;
using DG.Tweening;
using static BralaVik.Logic;

public class BonusView : AbstractView
{
    public float MoveSpeed;

    bool isMove = false;

    /// First click
    bool isActive = false;

    //second click
    bool isSelected = false;

    /// <summary>
    /// Unit vector toward the world origin, set by OnInDone.
    /// </summary>
    Vector2 moveDirection;

    public SpriteRenderer _ItemRenderer;
    public SpriteRenderer _CircleRenderer;

    //当前掉落物信息
    private DRItems item;
    private GameEntity e;

    #region 视野内判断
    private Camera _Camera;

    private ITimeService _timeService;

    public override void Link(Entitas.IEntity entity, Entitas.IContext entityContext)
    {
        base.Link(entity,entityContext);
        _timeService = Services.Singleton.TimeService;
        // Found by the MainCamera tag on each Link; IsInView projects through this camera.
        _Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        e = entity as GameEntity;
        item = BralaVik.Logic.Items.GetDrItems(e.itemBonus.TableID);
        transform.position = e.itemBonus.InitPosition;
        // Z is forced to -4 after the spawn position is applied, so only x and y of InitPosition
        // are kept.
        transform.SetPositionZ(-4);
        Reset();
        SetIcon();
        PlayAnimation("DropItem_Start");
        GameContext context = Contexts.sharedInstance.game;
        if (context.hasTutorial) {
            TutorialInfo info = context.tutorial.GetInfo();
            // Only a drop-item tutorial step whose itemID parameter equals this item's TableID
            // sends SHOWITEM. It passes the item's world x and y as strings so the tutorial can
            // point at it.
            if (info.type == TutorialType.DROPITEM && info.HasParam("itemID")) {
                if (info.GetStringParam("itemID") == e.itemBonus.TableID.ToString()) {
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("worldx",transform.position.x.ToString());
                    param.Add("worldy",transform.position.y.ToString());
                    Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.SHOWITEM,param);
                }
            }
        }
    }

    // 视野内判断
    public bool IsInView()
    {
        Transform camTransform = _Camera.transform;
        Vector2 v2WorldToV = _Camera.WorldToViewportPoint(transform.position);

        Vector3 vector3 = (transform.position - camTransform.position).normalized;
        float f = Vector3.Dot(camTransform.forward, vector3);
        
        // Visible means in front of the camera, where the dot of its forward with the direction to
        // the item is positive, and inside the 0..1 viewport square on both axes. For example, a
        // viewport x of 1.05 counts as out of view.
        if (f > 0 && v2WorldToV.x >= 0  && v2WorldToV.x <= 1 && v2WorldToV.y >= 0 && v2WorldToV.y <= 1)
            return true;
        return false;
    }
    #endregion
    void Update()
    {
        if (!isMove)
        {
            return;
        }
        // Distance per frame is the time service's DeltaTime times MoveSpeed; 0.02 at a speed of 5
        // moves 0.1 units along moveDirection.
        float d = _timeService.DeltaTime() * MoveSpeed;
        transform.Translate(moveDirection * d);
        
        if (!IsInView())
        {

            // Leaving the view destroys the entity, and clearing isMove keeps the destroy from
            // repeating on later frames.
            e.ReplaceDestroyed(DestroyType.NormalDestroy);
            isMove = false;
        }
    }

    void OnEnable()
    {
        SubscribeEvent();
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        // Unsubscribing again after OnDisable is harmless, because removing a handler that is not
        // subscribed leaves the delegate unchanged.
        UnsubscribeEvent();
    }

    void On_TouchStart(Gesture gesture)
    {
        // EasyTouch raises this for every touch, so the picked-object check filters out touches on
        // other objects. isSelected lets only the first accepted touch count.
        if (!isActive || isSelected || gesture.pickedObject != gameObject)
        {
            return;
        }
        if (item.Id == (int) ItemId.ItemCoin) {
            // For coins, a short-lived render entity shows the coin amount at the item's position,
            // with a DestroyFrame of 2.
            RenderEntity fText = Contexts.sharedInstance.render.CreateEntity();
            fText.AddAsset("P_GoldNum");
            fText.AddPosition(transform.position);
            fText.AddItemCoin(BralaVik.Logic.Items.CreateCoinItemNumber(item));
            fText.AddDestroyFrame(2);
        }
        isMove = false;
        isSelected = true;
        PlayAnimation("DropItem_Press");
        GameEntry.Event.Fire(this, new UseItemEvenArgs(item));
        
        if (Contexts.sharedInstance.game.hasTutorial)
        {
            // CLICKDROPITEM is only sent while a tutorial exists; the game controller compares it
            // with the current tutorial step.
            GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICKDROPITEM, null));
        }
    }
    
    /// <summary>
    /// 订阅事件
    /// </summary>
    protected virtual void SubscribeEvent()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    /// <summary>
    /// 取消订阅事件
    /// </summary>
    protected virtual void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    #region DoTween Method
    void Reset()
    {
        isMove = false;
        isActive = true;
        isSelected = false;
    }

    /// <summary>
    /// DOTween method
    /// </summary>
    public void OnInDone()
    {
        // Direction points from the item toward the world origin; an item at (3, 4) gets (-0.6,
        // -0.8) after normalizing.
        moveDirection = Vector2.zero - (Vector2)transform.position;
        moveDirection.Normalize();
        isMove = true;
    }

    /// <summary>
    /// DOTween method
    /// </summary>
    public void OnOutDone()
    {
        e.AddDestroyed(DestroyType.NormalDestroy);
    }
    #endregion
    
    /// <summary>
    /// 播放Animation
    /// </summary>
    /// <param name="animID"></param>
    public void PlayAnimation(string animID)
    {
        // GetComponentsInChildren includes this object's own active tweens as well as its
        // children's, and every tween whose id matches is played.
        DG.Tweening.DOTweenAnimation[] doTweenAnimations = this.GetComponentsInChildren<DG.Tweening.DOTweenAnimation>();
        foreach (DG.Tweening.DOTweenAnimation doTweenAnimation in doTweenAnimations)
        {
            if (doTweenAnimation.id == animID)
            {
                doTweenAnimation.DOPlayById(animID);
            }
        }
    }

    void SetIcon()
    {
        _ItemRenderer.sprite = GameAtalasResource.Instance.GetSprite("LoginItem", item.IconInBottom);

        // Coins keep full scale, while every other item icon is shrunk to 0.6.
        if (item.Id == (int)ItemId.ItemCoin) {
            _ItemRenderer.transform.localScale = new Vector3(1f,1f,1);
        }
        else
        {
            _ItemRenderer.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
        }
    }
}
