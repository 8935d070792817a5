/*
 * Lazily creates one full-screen gradient background under the UI root and recolours it from a
 * level's top and bottom colours. The level used is kept in backgroundLevelId, so later calls
 * without a positive id repaint with the last level. Colours apply only when that level has a
 * DRLevels row.
 */
using GameFramework;
using System;
using UnityEngine;
using BralaVik;
using static BralaVik.Logic;
using Coffee.UIExtensions;
using UnityEngine.UI;

public class UIBackgroundController
{
    public static UIBackgroundController instance;

    private GameObject backgroundObj;
    private UIGradient mUiGradient;
 
    /// <summary>
    /// Starts at the level after MaxLevelId when that row exists, else MaxLevelId; for example
    /// MaxLevelId 5 uses 6 if row 6 exists, otherwise 5.
    /// </summary>
    private UIBackgroundController()
    {
        backgroundLevelId = Common.MaxLevelId + 1;
        DRLevels level = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(backgroundLevelId);
        if (level == null)
        {
            backgroundLevelId = Common.MaxLevelId;
        }

        backgroundObj = new GameObject("_Background_");
        var rectTrans = backgroundObj.GetOrAddComponent<RectTransform>();
        var image = backgroundObj.GetOrAddComponent<Image>();
        // The image takes no raycasts, so it never blocks touches meant for forms.
        image.raycastTarget = false;
        backgroundObj.transform.SetParent(GameEntry.UI.UIInstanceRoot);
        // Scale and rotation are reset because SetParent keeps the world transform by default.
        backgroundObj.transform.localScale = new Vector3(1f, 1f, 1f);
        backgroundObj.transform.localRotation = Quaternion.identity;
       
        // Anchors 0 to 1 with zero offsets stretch it to fill the UI root.
        rectTrans.anchorMin = new Vector2(0, 0);
        rectTrans.anchorMax = new Vector2(1, 1);
        rectTrans.offsetMin = new Vector2(0, 0);
        rectTrans.offsetMax = new Vector2(0, 0);
        rectTrans.pivot = new Vector2(0.5f, 0.5f);

        mUiGradient = backgroundObj.GetOrAddComponent<UIGradient>();
        SetDirection(UIGradient.Direction.Vertical);

        Log.Info("Create Controller UIBackgroundController success..................");
    }

    /// <summary>
    /// 从关卡数据获取背景颜色
    /// </summary>
    public int backgroundLevelId { get; private set; }

    public static UIBackgroundController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIBackgroundController();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each known direction is copied to the gradient; any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void SetDirection(UIGradient.Direction dir)
    {
        switch (dir)
        {
            case UIGradient.Direction.Horizontal:
                mUiGradient.direction = UIGradient.Direction.Horizontal;
                break;
            case UIGradient.Direction.Vertical:
                mUiGradient.direction = UIGradient.Direction.Vertical;
                break;
            case UIGradient.Direction.Angle:
                mUiGradient.direction = UIGradient.Direction.Angle;
                break;
            case UIGradient.Direction.Diagonal:
                mUiGradient.direction = UIGradient.Direction.Diagonal;
                break;
            default:
                throw new ArgumentOutOfRangeException("dir", dir, null);
        }
    }

    /// <summary>
    /// Zero or negative levelId keeps the stored id. When the stored id has no DRLevels row the
    /// background is left as it was, shown or hidden.
    /// </summary>
    public void SetBackgroundWithLevel(int levelId)
    {
        if (levelId > 0)
        {
            backgroundLevelId = levelId;
        }

        DRLevels level = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(backgroundLevelId);
        if (level != null)
        {
            GameBattleXmlData.GameLevelXmlData xmlData = Common.GetLevelXmlData(backgroundLevelId);
            SetBackground(xmlData.levelColorData.BackgroundTopColor, xmlData.levelColorData.BackgroundBottomColor);
        }
    }

    /// <summary>
    /// Shows the object before colouring, so any level change makes it visible.
    /// </summary>
    private void SetBackground(Color top, Color bottom)
    {
        ShowBackground();
        //顶部
        mUiGradient.color1 = top;
        //底部
        mUiGradient.color2 = bottom;
    }

    public void ShowBackground()
    {
        backgroundObj.SetActive(true);
    }

    public void HideBackground()
    {
        backgroundObj.SetActive(false);
    }
}
