/*
 * Runs the loading screen between the menus and a battle as a small state machine driven from
 * OnUpdate. Opening reads a LoadingParam and a level row from the user data, starts the "loading"
 * animation and tints the backgrounds with the level's bottom colour. Once the animation has
 * counted down to 0.3 seconds, the window managers are cleared. A battle load then queues
 * level-specific and shared assets and starts preloading with progress callbacks. A return to the
 * main menu instead unloads level assets and fires the main-menu event at once. When preloading
 * reports success, the next update fires the battle event.
 */
using System;
using DG.Tweening;
using GameFramework.Event;
using Game.GameFramework.Extensions.UI;
using static BralaVik.Logic;
using SlashUIFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    public class LoadingUIForm : UGuiFormLogic
    {
        [SerializeField]
        private Slider mProgressSlider;
        [SerializeField] 
        private Image[] backgrounds;

        /// <summary>
        /// Carries the load type and the level row. Its type is reset to None after one progress
        /// step, so the work in that step runs only once.
        /// </summary>
        private LoadingParam mloadingParam;
        private LoadingState loadingState;
        private DRLevels level;

        /// <summary>
        /// The state moves from Animation to Progress in OnUpdate, from Progress to Complete in the
        /// preload success callback, and from Complete to None after the battle event is fired.
        /// </summary>
        private enum LoadingState
        {
            Loading_None,
            Loading_Animation,
            Loading_Progress,
            Loading_Complete
        }
        
        
        
        /// <summary>
        /// Prefab names preloaded as shared assets for every battle, each resolved through
        /// Utility.Asset.GetBattlePrefabAsset.
        /// </summary>
        private readonly string[] LevelPrefabAsset =
        {
            "GameInfoManager",
            "Node_Game",
            "MainShape1",
            "P_RemoveShape",
            "P_Electric",
            "P_ElectricPod",
            "P_ClickEdgeEffect",
            "P_DeathDart",
            "P_MoveEffect",
            "P_MoveEffect_Fire",
            "P_DartSplitEffect",
            "P_SlashRay",
            "P_SlashRay_Fire",
            "P_Trail",
            "P_Obstacle",
            "P_ObstacleWithAnchor",
            "P_DropItem",
            "P_Cleavable_Dart",
            "P_SplitDart_Brust",
            "P_Transform",
            "P_GoldNum",
            "P_RedFork",
        };

        private readonly string[] LevelBattleItemEffectAsset =
        {
            "Bomb", "Deformation", "Hourglass",
            "Power_Blade","Shield","Coin"
        };

        private readonly string[] LevelCommonMaterialAsset =
        {
            "M_Background", "M_Shape", "M_ShapeInside", "M_DotLine", "M_RedLine", "M_WhiteLine", "M_Iron","M_OutIron",
            "M_Electric"
        };

        private readonly string[] LevelTutorialAsset =
        {
            "P_TutorialHand",
            "P_TutorialRedLineHand"
        };
        
        private readonly string[] LevelItemEffects =
        {
            "Item_Shield",
            "Item_Hourglass",
            "Item_Shield_Effect",
            "Item_Power_Blade",
        };

        private readonly string[] BattleShaders =
        {
            "GlowComposite","GlowCmdShader","Blur"
        };

        /// <summary>
        /// Seconds left in the opening animation phase, set to 1 on each open.
        /// </summary>
        private float animationTime = 1f;

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            animationTime = 1f;
            LoadWindowData user = (LoadWindowData) userData;
            mloadingParam = (LoadingParam) user.UserData;
            level = (DRLevels) mloadingParam.userData;
            MeshCreatorHelper.Init();
            ShapeUtils.Init();
            DoPlay("loading");
            loadingState = LoadingState.Loading_Animation;
            SetBackgroundColor();
        }

        protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // Nothing runs until a loading parameter has been set.
            if (mloadingParam == null)
            {
                return;
            }
            switch (loadingState)
            {
                case LoadingState.Loading_Animation:
                    // Counting down from 1 second, the clean-up happens once 0.7 seconds have
                    // elapsed.
                    animationTime -= elapseSeconds;
                    if (animationTime <= 0.3f)
                    {
                        CleanManager();
                        loadingState = LoadingState.Loading_Progress;
                    }
                    break;
                case LoadingState.Loading_Progress:
                    
                    // The type check runs once, because the type is then set to None. Later frames
                    // in this state do nothing until the preload success callback moves the state
                    // on. A Main load leaves the state at Progress, and the main-menu event fired
                    // by UnloadAsset takes over.
                    if (mloadingParam.type == LoadingType.Battle)
                    {
                        PreloadLevel();
                    }
                    else if (mloadingParam.type == LoadingType.Main)
                    {
                        UnloadAsset();
                    }
                    mloadingParam.type = LoadingType.None;
                    break;
                
                case LoadingState.Loading_Complete:
                    LoadingComplete();
                    // Moving to None makes sure the battle event is fired only once.
                    loadingState = LoadingState.Loading_None;
                    break;
            }
        }

        /// <summary>
        /// Hides the shared background, clears the login, base and battle window managers and
        /// closes the resource bar before the switch.
        /// </summary>
        private void CleanManager()
        {
            UIBackgroundController.Instance.HideBackground();
            LoginWindowManager.Instance.Clear();
            BaseWindowMananger.Instance.Clear();
            BattleWindowManager.Instance.Clear();
            ResourceBarManager.Instance.CloseResourceBar();
        }

        private void PreloadLevel()
        {
            // Assets go into two lists. AddCurrentLevelPreloadAsset holds assets tied to this
            // level, and AddLevelCommonPreloadAsset holds assets every level uses. Preloading
            // starts only after both lists are filled.
            var currentLevelXmlData = Common.GetLevelXmlData(level.Id);
            // Dart
            for (int i = 0; i < currentLevelXmlData.Darts.Count; i++)
            {
                GameBattleXmlData.DartXmlData myDart = currentLevelXmlData.Darts[i];
                var data = GameEntry.DataTable.GetDataTable<DRDarts>().GetDataRow(myDart.Id);
                GameBattleResource.BattleResource.AddCurrentLevelPreloadAsset(Utility.Asset.GetBattlePrefabAsset(data.Image));
            }
            // WallMaterial
            DRDarts[] allDataRows = GameEntry.DataTable.GetDataTable<DRDarts>().GetAllDataRows();
            for (int j = 0; j < allDataRows.Length; j++)
            {
                // Every dart row with a Type above 5 is queued for each level, whether or not this
                // level's XML lists it.
                if (allDataRows[j].Type > 5)
                {
                    GameBattleResource.BattleResource.AddCurrentLevelPreloadAsset(Utility.Asset.GetBattlePrefabAsset(allDataRows[j].Image));
                }
            }
            
            //LevelPrefab
            for (int i = 0; i < LevelPrefabAsset.Length; i++)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattlePrefabAsset(LevelPrefabAsset[i]));
            }

            for (int i = 0; i < LevelBattleItemEffectAsset.Length; i++)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleItemEffectsAsset(LevelBattleItemEffectAsset[i]));
            }

            for (int i = 0; i < LevelCommonMaterialAsset.Length; i++)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleMaterialAsset(LevelCommonMaterialAsset[i]));
            }

            for (int i = 0; i < LevelTutorialAsset.Length; i++)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleTutorialAsset(LevelTutorialAsset[i]));
            }

            for (int i = 0; i < LevelItemEffects.Length; i++)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetItemEffectsAsset(LevelItemEffects[i]));
            }
            
            for (int i = 0; i < BattleShaders.Length; i++)
            {
                GameBattleResource.BattleResource.AddLevelCommonPreloadAsset(Utility.Asset.GetBattleShaderAsset(BattleShaders[i]));
            }
            // LoadingProgress moves the slider as assets load, and LoadingSuccess sets the state
            // to Complete. The current level is refreshed after the preload has started.
            GameBattleResource.BattleResource.StartPreLoadAsset(LoadingProgress,LoadingSuccess);
            Common.RefreshCurrentLevel(level.Id);
        }

        private void UnloadAsset()
        {
            // Level assets are released and the slider is filled before the main-menu event is
            // fired with the level id.
            GameBattleResource.BattleResource.UnloadAllLevel();
            mProgressSlider.value = 1f;
            GameEntry.Event.Fire(this, new GameChangeToMain(level.Id));
        }

        private void LoadingProgress(float progress)
        {
            mProgressSlider.value = progress;
        }

        private void LoadingSuccess()
        {
            mProgressSlider.value = 1f;
            loadingState = LoadingState.Loading_Complete;
        }

        private void LoadingComplete()
        {
            // Passes on the loading parameter's raw user data, which OnOpen read as the level row.
            GameEntry.Event.Fire(this, new GameChangeToBattle(mloadingParam.userData));
        }

        private void SetBackgroundColor()
        {
            // Every background image gets the same bottom colour from the level's XML data.
            var color = Common.GetLevelXmlData(level.Id).levelColorData.BackgroundBottomColor;
            for (int i = 0; i < backgrounds.Length; i++)
            {
                backgrounds[i].color = color;
            }
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            // The slider is emptied and the animation rewound so the next open starts from the
            // beginning. OnOpen sets animationTime to 1 again before it is read.
            animationTime = 0.6f;
            mProgressSlider.value = 0f;
            RewindAnimation();
        }
    }
}
