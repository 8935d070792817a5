/*
 * Drives every item entity through a small lifecycle each frame. On its first frame an item looks
 * up its duration, attaches its effect asset and applies its effect. While it runs, only slow-time
 * does per-frame work. Once the elapsed unscaled time reaches the duration, timed effects are
 * undone and the item is marked destroyed. Effects change shared state: the time service speed,
 * the power-blade flag on the game context, the gameInfo shield count, and dart entities chosen by
 * layer. Initialize must run after the main controller singleton has been set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Entitas;
using static BralaVik.GameBattleXmlData;
using UnityEngine;

public class ItemHandleSystem : IExecuteSystem,IInitializeSystem
{
    Contexts _contexts;
    IGroup<GameEntity> _itemGroup;
    private ILevelDataService _dataService;
    private ITimeService _timeService;
    private ISoundService _soundService;
    private IGameService _gameService;
    private BaseController MainController;

    public ItemHandleSystem(Contexts contexts, ILevelDataService dataService, IRandomService rndService,
        ITimeService timeService, ILogService logService,ISoundService soundService,IGameService gameService)
    {
        _contexts = contexts;
        _dataService = dataService;
        _timeService = timeService;
        _soundService = soundService;
        _gameService = gameService;
    }
    public void Initialize()
    {
        _itemGroup = _contexts.game.GetGroup(GameMatcher.ItemInfo);
        MainController = _contexts.game.mainContrller.Controller;
    }
    public void Execute()
    {
        foreach (var item in _itemGroup.GetEntities())
        {
            HandleItem(item);
        }
    }

    /// <summary>
    /// Nothing advances while the controller reports it is not running, so that time adds nothing
    /// to an item's elapsed duration.
    /// </summary>
    private void HandleItem(GameEntity item)
    {
        if (!_contexts.game.mainContrller.Controller.isRunning())
        {
            return;
        }
        // Changes go to a local copy that is written back to the component after the switch, so
        // each branch updates info rather than the component.
        ItemInfo info = item.itemInfo.Info;
        info.DurationTime += _timeService.UnscaledDeltaTime();
         
        switch (info.State)
        {
            // The first frame resets DurationTime to 0, discarding the delta just added, so timing
            // effectively starts on the next frame.
            case ItemState.ItemInit:
                info.State = ItemState.ItemRun;
                info.DurationTime = 0;
                info.Duration = _dataService.GetItemTime(info.ID);
                ActionBegin(item);
                break;
            case ItemState.ItemRun:
                // For example, with Duration 5 and DurationTime 4.2, ActionRun gets 0.8 remaining.
                // At 5 or more the state becomes ItemDestroy and ActionEnd runs once, after which
                // the switch ignores the item.
                if (info.DurationTime < info.Duration)
                {
                    ActionRun(item,info.Duration-info.DurationTime);
                }
                else
                {
                    info.State = ItemState.ItemDestroy;
                    ActionEnd(item);
                }
                break;
        }
        item.itemInfo.Info = info;
    }

    private void ActionBegin(GameEntity entity)
    {
        ItemInfo info = entity.itemInfo.Info;
        // The effect asset is chosen by item ID, and adding Asset is what makes LoadAssetSystem
        // load it.
        entity.AddAsset(_dataService.GetItemEffect(info.ID));
        if (info.ID == (int)ItemType.DartBomb)
        {
            _soundService.PlaySound("Effect_Battle_Item_Use_Bomb", false);
            // The count parameter is read with int.Parse, which throws if the value is missing or
            // not an integer.
            DestroyDart(int.Parse(_dataService.GetItemParam(entity.itemInfo.Info.ID,"count")));
            

        }
        else if (info.ID == (int)ItemType.SlowTime)
        {
            _soundService.PlaySound("Effect_Battle_Item_Use_Slow", false);
            // Invariant culture makes a decimal point parse the same way on any device locale.
            SlowDown(float.Parse(_dataService.GetItemParam(entity.itemInfo.Info.ID,"timeSpeed"), CultureInfo.InvariantCulture));
        }
        else if(info.ID == (int)ItemType.Shield)
        {
            _soundService.PlaySound("Effect_Battle_Item_Use_Guard", false);
            AddShield(1);
        }
        else if(info.ID == (int)ItemType.DartTrans)
        {
            _soundService.PlaySound("Effect_Battle_Item_Use_Transform", false);
            // Darts whose TableID already equals the target ID are excluded from the selection, so
            // they are never picked for conversion again.
            ToBambooDart(
                int.Parse(_dataService.GetItemParam(entity.itemInfo.Info.ID , "count")), 
                int.Parse(_dataService.GetItemParam(entity.itemInfo.Info.ID ,"ItemID")));
        }
        else if (info.ID == (int)ItemType.SuperSlash)
        {
            _soundService.PlaySound("Effect_Battle_Item_Use_FireSlade", false);
             
            SetPowerBlade(true);
        }
        else if (info.ID == (int) ItemType.GetCoin)
        {
            _soundService.PlaySound("Effect_Battle_Item_Get_Coin", false);
        }
    }

    private void ActionRun(GameEntity entity,float remainTime)
    {
        ItemInfo info = entity.itemInfo.Info;
        if (info.ID == (int)ItemType.SlowTime)
        {         
            // During the last second only the slow visual effect is switched off; the lowered time
            // speed stays until ActionEnd. Before that, SlowDown is applied again every frame.
            if (remainTime <= 1)
            {
                MainController.ChangeSlowEffect(false);
            }
            else
            {
                SlowDown(float.Parse(_dataService.GetItemParam(entity.itemInfo.Info.ID,"timeSpeed"), CultureInfo.InvariantCulture));
            }

        }
    }
    private void ActionEnd(GameEntity entity)
    {
        ItemInfo info = entity.itemInfo.Info;
        if (info.ID == (int)ItemType.SlowTime)
        {
            SlowResum();
        }
        else if (info.ID == (int)ItemType.SuperSlash)
        {
            SetPowerBlade(false);

        }
        entity.AddDestroyed(DestroyType.NormalDestroy);
    }

    /// <summary>
    /// Creates the gameInfo shield singleton on first use and otherwise adds num to the existing
    /// count; for example, a count of 2 plus 1 gives 3.
    /// </summary>
    private void AddShield(int num)
    {
        if (!_contexts.gameInfo.hasItemShield)
        {
            var shieldEntity = _contexts.gameInfo.CreateEntity();
            shieldEntity.AddItemShield(true, num);
        }
        else
        {
            _contexts.gameInfo.ReplaceItemShield(true, _contexts.gameInfo.itemShield.Count + num);
        }
    }

    /// <summary>
    /// Each selected dart triggers its own camera shake and its own vibrate entity, so shaking and
    /// vibration scale with the number of darts destroyed.
    /// </summary>
    private void DestroyDart(int num)
    {
        var entities =GetLastDart(num);
        foreach (var dartEntity in entities)
        {
            _contexts.game.mainContrller.Controller.Shake(duration: 0.375f, strength: 0.4f);
            dartEntity.AddDestroyed(DestroyType.BombDestroy);
            _contexts.gameInfo.CreateEntity().AddVibrate(VibreateTime.LightVibrateTime, Impact.Medium);
        }
    }
    
    private void ToBambooDart(int num,int toDartID)
    {
        var entities = GetLastDart(num, toDartID);
        foreach (var dartEntity in entities)
        {
           dartEntity.AddDardToBamboo(toDartID);
        }
    }

    /// <summary>
    /// Picks up to num darts one at a time. Each pass finds the highest Hierarchy among darts not
    /// yet picked and not excluded by TableID, then takes the first such dart at that layer. For
    /// example, with layers 3, 3 and 2 and num 2, both layer-3 darts are picked. The search starts
    /// at layer 1, so darts below layer 1 are never chosen. When no eligible dart remains, a pass
    /// adds nothing, so the list can be shorter than num.
    /// </summary>
    private List<GameEntity> GetLastDart(int num,params int[] filterTableIDs)
    {
        var entitiesArray = _contexts.game.GetGroup(GameMatcher.DartInfo).GetEntities();
        
        List<GameEntity> destoryEntitys = new List<GameEntity>();
        
        for (int i = 0; i < num; i++)
        {
            var highestLayer = 1;
            foreach (var gameEntity in entitiesArray)
            {
                if (highestLayer <= gameEntity.dartInfo.Hierarchy && !destoryEntitys.Contains(gameEntity) &&
                    !filterTableIDs.Contains(gameEntity.dartInfo.TableID))
                {
                    highestLayer = gameEntity.dartInfo.Hierarchy;
                }
            }

            foreach (var gameEntity in entitiesArray)
            {
                if (gameEntity.dartInfo.Hierarchy == highestLayer &&
                    !destoryEntitys.Contains(gameEntity) &&
                    !filterTableIDs.Contains(gameEntity.dartInfo.TableID))
                {
                    destoryEntitys.Add(gameEntity);
                    break;
                }
            }
        }

        return destoryEntitys;
    }
    private void SlowDown(float timeSpeed)
    {
        _timeService.SetTimeSpeed(timeSpeed);
        MainController.ChangeSlowEffect(true);
        
    }
    /// <summary>
    /// Only restores normal speed; the slow visual effect is switched off separately in ActionRun.
    /// </summary>
    private void SlowResum()
    {
        _timeService.SetTimeSpeed(1);
    }

    /// <summary>
    /// Sets the game-wide power-blade flag and sends the matching on or off message to the view.
    /// </summary>
    private void SetPowerBlade(bool setting)
    {
        _contexts.game.isItemPowerBlade = setting;
        if (setting)
        {
            _gameService.NotifyViewMessage(GameToViewInfo.PowerOn);
        }
        else
        {
            _gameService.NotifyViewMessage(GameToViewInfo.PowerOff);
        }
    }
    
}
