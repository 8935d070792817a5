/*
 * Builds one button of the level-select map and decides how it looks and whether it responds to
 * clicks. GameAtalasResource is a shared registry of sprite sheets keyed by atlas asset path, and
 * LevelItem fetches its background sprite from it. Init sorts the level into locked, next to play,
 * completed or fully starred, based on the saved progress. RefreshItem then applies the sprite,
 * star row, colour, label and lock icon for that state. Clicks go to the enclosing LevelItemGroup
 * found in Awake, subject to lock and phase rules.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BralaVik
{
    public class GameAtalasResource
    {
        /// <summary>
        /// This shared instance is used by all callers; the constructor is private.
        /// </summary>
        public static GameAtalasResource Instance = new GameAtalasResource();
        private static GameAtalasResource instance;

        private Dictionary<string, Game.GameFramework.Extensions.Resource.SpriteSheetPack> AtlasPacks;
        private GameAtalasResource()
        {
            AtlasPacks = new Dictionary<string, Game.GameFramework.Extensions.Resource.SpriteSheetPack>();
        }


        /// <summary>
        /// The first atlas registered under a name is kept, and a repeated name only logs an error.
        /// </summary>
        public void AddAtlas(string assetName, Game.GameFramework.Extensions.Resource.SpriteSheetPack atlas)
        {
            if (AtlasPacks.ContainsKey(assetName) == false)
            {
                AtlasPacks.Add(assetName, atlas);
            }
            else
            {
                GameFramework.Log.Error("Atlas {0} is Exists", assetName);
            }
        }

        /// <summary>
        /// The short atlas name is turned into the asset key used by AddAtlas; the method returns
        /// null when that atlas has not been registered.
        /// </summary>
        public Sprite GetSprite(string atlasName, string spriteName)
        {
            string atlasAsset = Utility.Asset.GetAtlasAsset(atlasName);
            if (AtlasPacks.ContainsKey(atlasAsset))
            {
                return AtlasPacks[atlasAsset].GetSpriteByName(spriteName);
            }
            return null;
        }
    }


    public class LevelItem : MonoBehaviour
    {
        /// <summary>
        /// Maps each display state to a sprite name in the GeneralUI atlas; Default and Lock share
        /// one sprite and differ only in colour and overlays.
        /// </summary>
        private Dictionary<LevelState, string> LevelIconDict;
        //定义Level Item显示状态
        private enum LevelState
        {
            Default,
            Lock,
            FullStar,
            Battle
        }

        [SerializeField] private Image IconImage;
        [SerializeField] private List<GameObject> starObjs;
        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private GameObject lockObj;
        [SerializeField] private GameObject backStarPanel;

        private DRLevels level;
        private DRShapes shapes;
        private LevelItemGroup levelItemGroup;

        private LevelItem.LevelState state;

        public LevelItem()
        {
            LevelIconDict = new Dictionary<LevelItem.LevelState, string>();
            LevelIconDict.Add(LevelItem.LevelState.Default, "B_Button_Rectangle");
            LevelIconDict.Add(LevelItem.LevelState.Battle, "B_KeyButton");
            LevelIconDict.Add(LevelItem.LevelState.Lock, "B_Button_Rectangle");
            LevelIconDict.Add(LevelItem.LevelState.FullStar, "B_Level_Top");
        }

        private void Awake()
        {
            if (levelItemGroup == null)
            {
                // The group is looked up on this object or its parents; without one, clicks do
                // nothing.
                levelItemGroup = this.transform.GetComponentInParent<LevelItemGroup>();
            }
        }

        /// <summary>
        /// 根据level状态显示
        /// </summary>
        /// <param name="level"></param>
        public void Init(DRLevels level)
        {
            this.level = level;
            // Locked takes precedence. An unlocked level with no saved record is the one still to
            // be played (Battle), and a record with more than two stars, e.g. 3, counts as
            // FullStar.
            if (IsLocked())
            {
                state = LevelItem.LevelState.Lock;
            }
            else
            {
                var levelData = Logic.Level.GetLevelData(level.Id);
                if (levelData == null)
                    state = LevelItem.LevelState.Battle;
                else
                    state = levelData.maxStars > 2 ? LevelItem.LevelState.FullStar : LevelItem.LevelState.Default;
            }
            RefreshItem();
        }

        //刷新状态
        private void RefreshItem()
        {
            // GetSprite returns null if GeneralUI is not registered, which leaves the Image with
            // no sprite.
            Sprite sp = GameAtalasResource.Instance.GetSprite("GeneralUI", LevelIconDict[state]);
            SetIcon(sp);
            SetLevelStars();
            switch (state)
            {
                case LevelState.Default:
                    SetDefaultState();
                    break;
                case LevelState.Battle:
                    SetBattleState();
                    break;
                case LevelState.Lock:
                    SetLockState();
                    break;
                case LevelState.FullStar:
                    SetFullStarState();
                    break;
                default:
                    // All four states are handled, so this fires only for a value outside the
                    // enum.
                    throw new ArgumentOutOfRangeException();
            }
        }
        private void ShowFinal()
        {
            if (IsFinalLevel())
            {

            }
        }

        private void SetDefaultState()
        {
            // Default and Lock both tint grey (200/255); Lock halves the alpha, while Default
            // stays opaque.
            SetImageColor(IconImage, GetFullAlphaColor());
            SetLevelText(level.Id, true);
            SetLockObjActive(false);
            SetBackStarPanelActive(true);
        }

        private void SetLockState()
        {
            SetImageColor(IconImage, GethalfAlphaColor());
            SetLevelText(level.Id, false);
            SetLockObjActive(true);
            SetBackStarPanelActive(false);
        }

        private void SetBattleState()
        {
            // Battle shows the sprite untinted at full opacity.
            SetImageColor(IconImage, GetDefaultIconColor());
            SetLevelText(level.Id, true);
            SetLockObjActive(false);
            SetBackStarPanelActive(true);
        }

        private void SetFullStarState()
        {
            // Full-star items are white at about 59 percent opacity (150/255).
            SetImageColor(IconImage, GetFullStarColor());
            SetLevelText(level.Id, true);
            SetLockObjActive(false);
            SetBackStarPanelActive(true);
        }

        private Color GetDefaultIconColor()
        {
            Color color = Color.white;
            color.a = 1f;
            return color;
        }

        private Color GetFullStarColor()
        {
            Color color = Color.white;
            color.a = 150f / 255f;
            return color;
        }

        private Color GetFullAlphaColor()
        {
            return new Color(200 / 255f, 200 / 255f, 200 / 255f, 255 / 255f);
        }

        private Color GethalfAlphaColor()
        {
            return new Color(200 / 255f, 200 / 255f, 200 / 255f, 0.5f);
        }

        private void SetLockObjActive(bool active)
        {
            if (lockObj != null)
            {
                lockObj.SetActive(active);
            }
        }

        private void SetBackStarPanelActive(bool active)
        {
            backStarPanel.SetActive(active);
        }

        private void SetIcon(Sprite sp)
        {
            IconImage.sprite = sp;
        }

        private void SetImageColor(Image img, Color color)
        {
            img.color = color;
        }

        private void SetLevelText(int levelId, bool active)
        {
            levelText.gameObject.SetActive(active);
            if (active)
            {
                // The label comes from the stored level's Id, padded to two digits below 10, so
                // level 7 reads "07" and level 12 reads "12".
                if (level.Id < 10)
                {
                    levelText.text = string.Format("0{0}", level.Id);
                }
                else
                {
                    levelText.text = level.Id.ToString();
                }
            }
        }

        private bool IsLocked()
        {
            // A level is locked only when it lies more than one past the highest recorded id: with
            // max id 5, level 6 stays open and level 7 is locked.
            int maxId = Logic.Level.GetMaxId();
            if (level.Id > maxId + 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool IsPassPhase()
        {
            return Logic.Common.IsPassPhase(level.Phase);
        }

        public bool IsFinalLevel()
        {
            return level.Id == Logic.Level.GetPhaseMaxLevel(level.Phase);
        }

        private void SetLevelStars()
        {
            var levelData = Logic.Level.GetLevelData(level.Id);
            int starCount = 0;
            if (levelData == null)
                starCount = 0;
            else
                starCount = levelData.maxStars;

            // Turns on the first starCount star objects: with 2 stars and three objects, indices 0
            // and 1 show and index 2 hides. A missing record shows none.
            for (int i = 0; i < starObjs.Count; i++)
            {
                if (starCount - 1 >= i)
                    starObjs[i].SetActive(true);
                else
                    starObjs[i].SetActive(false);
            }
        }

        public void OnLevelButtonClick()
        {
            if (state == LevelItem.LevelState.Lock)
                return;
            if (levelItemGroup != null)
            {
                // In a passed phase any unlocked level opens; otherwise only the phase's first
                // level reacts, and other clicks are ignored.
                if (IsPassPhase())
                {
                    levelItemGroup.OnLevelItemClick(level);
                }
                else
                {
                    if (Logic.Level.GetPhaseMinLevel(level.Phase) == level.Id)
                    {
                        levelItemGroup.OnLevelItemClick(level);
                    }
                }
            }
        }
    }
}
