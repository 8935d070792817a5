/*
 * Keeps one full-screen mask form that blocks touches during transitions. The first ShowMask opens
 * the form with this controller as user data; calls made while it loads open no other. The
 * open-success handler recognises that reference and caches the form and its CanvasGroup, which
 * blocks touches only if no CloseMask came while it loaded. Later calls only toggle blocksRaycasts
 * on the cached form, which is never closed here. WindowManager reads IsHold to drop pushes and
 * message boxes while the mask holds.
 */

using GameFramework;
using GameFramework.Fsm;
using GameFramework.Event;

using UnityGameFramework.Runtime;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全局屏蔽点击行为
/// 不足：当一层遮罩正在显示时无法使用第二层屏蔽
/// </summary>
public class MaskUIController
{
    public static MaskUIController Instance = new MaskUIController();

    private static MaskUIController instance;
    private int SerialId = -1;

    public bool IsHold { get; private set;}

    private UIForm mMaskForm = null;
    private CanvasGroup maskCanvasGroup;

    /// <summary>
    /// The event subscription runs when the static Instance is built, so GameEntry.Event must exist
    /// by the class's first use.
    /// </summary>
    private MaskUIController()
    {
        BralaVik.GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenSuccess);
    }

    private bool HasMask()
    {
        return mMaskForm != null;
    }

    private void OnOpenSuccess(object sender, GameEventArgs e)
    {
        OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
        if (ne.UserData != this)
        {
            return;
        }

        SerialId = ne.UIForm.SerialId;
        mMaskForm = ne.UIForm;
        maskCanvasGroup = mMaskForm.gameObject.GetOrAddComponent<CanvasGroup>();
        maskCanvasGroup.blocksRaycasts = IsHold;
    }

    public void ShowMask()
    {
        if (!HasMask())
        {
            IsHold = true;
            if (SerialId == -1)
            {
                SerialId = BralaVik.GameEntry.UI.OpenUIForm(BralaVik.Utility.Asset.GetUIFormAsset(BralaVik.UINameConst.MaskUI), "msg", this);
            }
        }
        else
        {
            maskCanvasGroup.blocksRaycasts = true;
        }
    }

    public void CloseMask()
    {
        IsHold = false;
        if (BralaVik.GameEntry.UI.HasUIForm(SerialId) && mMaskForm != null)
        {
            maskCanvasGroup.blocksRaycasts = false;
        }
    }
}
