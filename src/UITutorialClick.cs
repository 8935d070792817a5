/*
 * A full-screen tutorial click catcher with no hole: a click hides it, resumes the game and raises
 * the CLICKFULLMASK tutorial event.
 */
using BralaVik;
using UnityEngine;

public class UITutorialClick : MonoBehaviour
{
    public UITutorialClick()
    {
    }


    /// <summary>
    /// 由Image全控件送出的点击事件，表示点击除模板地区以外的区域
    /// </summary>
    public void OnClick()
    {
        gameObject.SetActive(false);
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIResume));
        GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICKFULLMASK, null));
    }

}
