/*
 * Start screen that replays its "start" animation and closes the resource bar on open. Its buttons
 * lead to the level map, the settings, a shop-closed tip or straight into a battle. The battle
 * button picks a level from progress data and fires a load event. When no level can be chosen, it
 * falls back to the level map.
 */
using GameFramework.Event;
using static BralaVik.Logic;
using SlashUIFramework;
using UnityEngine;
using UnityGameFramework.Runtime;
using Game.GameFramework.Extensions.UI;
using SuperScrollView;

namespace BralaVik
{
    public class StartUIForm : UGuiFormLogic
    {
        [SerializeField]
        private GameObject giftTipObj;
        
        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            DoRestartById("start");
            ResourceBarManager.Instance.CloseResourceBar();
        }
        
        public void OnLevelTextAnimationComplete()
        {
            // Called when the level text animation ends. The gift tip appears only if a phase
            // reward is waiting.
            giftTipObj.SetActive(Common.HasPhaseReward());
        }

        protected internal override void OnInit(object data)
        {
            base.OnInit(data);
            GameSoundManager.Instance.PlayMusic("Music_ChooseLevel");
        }


        public void OnChooseButtonClick()
        {
            ChangeToLevelUI();
        }

        public void OnSettingButtonClick()
        {
            LoginWindowManager.Instance.ShowMessageBox(new SettingUIContext(), null);
        }

        public void OnShoppingButtonClick()
        {
            TipWindowManager.Instance.ShowTip(new TipUIContext(),"Tips_ShopNotOpen");
        }

        public void OnStarSound()
        {
        }

        public void OnBattleButtonClick()
        {
            // Picks the level after the highest reached id, or that highest level when none
            // follows. If that level's phase is unlocked but not passed, it takes the phase's
            // first level. If the phase is locked, it takes the lowest level without full stars.
            int currentMax = Level.GetMaxId();
            DRLevels dr = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(currentMax + 1);
            if (dr == null)
            {
                dr = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(currentMax);
            }
            
            if (Common.IsUnlockPhase(dr.Phase))
            {
                if (!Common.IsPassPhase(dr.Phase))
                {
                    dr = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(Level.GetPhaseMinLevel(dr.Phase));
                }
            }
            else
            {
                dr = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(Common.GetMinLevelNotFullStar());
            }

            if (dr == null)
            {
                ChangeToLevelUI();
                return;
            }
            // The entry statistics event is sent before the load event, with the chosen level's
            // id, stars, first-battle flag and stage status.
            GameEntry.Sdk.SendEvent("level_enter", "level", dr.Id.ToString(), "isPass", Level.GetLevelDataStar(dr.Id), "isEnter", "play", "isFirst", Common.IsFirstBattleLevel(dr.Id),"stagestatus", Level.GetStagestatus(dr.Id));
            GameEntry.Event.Fire(this,new GameChangeToLoad(dr));
        }

        private void ChangeToLevelUI()
        {
            // Opens the level map on the level currently used for the background.
            int id = UIBackgroundController.Instance.backgroundLevelId;
            GameEntry.Event.Fire(this, new GameChangeToMain(id));
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            RewindAnimation();
        }
    }
}
