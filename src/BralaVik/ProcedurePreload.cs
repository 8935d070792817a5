/*
 * Entrance procedure. It loads the parameter table first (Ad reads it in its static constructor),
 * then every other data table the game reads, the level XML, and the UI atlases that
 * GameAtalasResource looks up. Once all have arrived it reads the player's save and goes on to the
 * start screen.
 */
using System;
using System.IO;
using System.Xml;
using GameFramework.Fsm;
using GameFramework.Procedure;
using GameFramework.Resource;
using UnityEngine;

namespace BralaVik
{
    public class ProcedurePreload : ProcedureBase
    {
        private static readonly Type[] DataTables =
        {
            typeof(DRParam), typeof(DRLevels), typeof(DRPhaseUnlock), typeof(DRItems), typeof(DRDarts),
            typeof(DRObstacle), typeof(DRHints), typeof(DRFeedback), typeof(DRShop),
        };

        private static readonly string[] Atlases = { "LoginItem", "GeneralUI", "Main" };

        private int loadingCount;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            loadingCount = DataTables.Length + Atlases.Length + 1;
            for (int i = 0; i < DataTables.Length; i++)
            {
                Type dataRowType = DataTables[i];
                LoadText(Utility.Asset.GetDataTableAsset(dataRowType.Name.Substring(2)),
                    text => GameEntry.DataTable.CreateDataTable(dataRowType, text));
            }

            LoadText(Utility.Asset.GetBattleLevelDataAsset("Levels"),
                text => Logic.Common.InitXmlData(new GameBattleXmlController().ReadAllGameLevelXmlData(new XmlTextReader(new StringReader(text)) { XmlResolver = null })));

            for (int i = 0; i < Atlases.Length; i++)
            {
                GameEntry.Resource.LoadAsset(Utility.Asset.GetAtlasAsset(Atlases[i]), new LoadAssetCallbacks(
                    (assetName, asset, duration, userData) =>
                    {
                        GameAtalasResource.Instance.AddAtlas(assetName, (Game.GameFramework.Extensions.Resource.SpriteSheetPack) asset);
                        loadingCount--;
                    }, LoadFailure));
            }
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (loadingCount > 0)
            {
                return;
            }

            Logic.Common.InitPlayer();
            Logic.Items.InitSaveItemData();
            // The saved flags hold 1 for muted (Setting.MusicMuted / SoundMuted, as SettingUIForm
            // toggles them); they apply before the start screen's music.
            GameEntry.Sound.Mute("Music", Logic.Setting.IsMusicOn());
            GameEntry.Sound.Mute("UISound", Logic.Setting.IsSoundOn());
            ChangeState<ProcedureLogin>(procedureOwner);
        }

        private void LoadText(string assetName, Action<string> onLoaded)
        {
            GameEntry.Resource.LoadAsset(assetName, new LoadAssetCallbacks(
                (name, asset, duration, userData) =>
                {
                    onLoaded(((TextAsset) asset).text);
                    loadingCount--;
                }, LoadFailure));
        }

        private void LoadFailure(string assetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            GameFramework.Log.Error("Can not load '{0}': {1}", assetName, errorMessage);
        }
    }
}
