/*
 * Shows a localized yes/no confirmation and reports the choice through a GameConfirmEventArgs
 * event. ConfirmParam travels inside BoxWindowData.UserData, and only its content is applied, as a
 * localization term. Either button waits out the closing animation, releases the mask, fires the
 * event with true or false, and closes the box through BattleWindowManager.
 */
using System;
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using BralaVik;
using SlashUIFramework;
using System.Collections;
using UnityEngine;
using I2.Loc;
using TMPro;

public class GameConfirmUIContext : UIContext
{
    public GameConfirmUIContext() : base(UINameConst.ConfirmUI, UIFormat.Battle_Message)
    {
    }
}

public class ConfirmParam
{
    public string title;
    public string content;

    public ConfirmParam(string _title, string _content)
    {
        title = _title;
        content = _content;
    }
}
public class GameConfirmUIForm : UGuiFormLogic
{
    private ConfirmParam param;
    [SerializeField] private TextMeshProUGUI mTipText;

    public GameConfirmUIForm()
    {
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        BoxWindowData boxWindowData = userData as BoxWindowData;
        // Expects userData to be a BoxWindowData that carries a ConfirmParam.
        param = boxWindowData.UserData as ConfirmParam;
        GameEntry.LocalizeComponent.SetLocalizeTerm(mTipText.gameObject, param.content);
        DoRestartById("confirmIn");
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
    }

    IEnumerator WaitAnimationComplete(Action act)
    {
        // WaitForSeconds follows scaled time and would never finish while the game is paused, so
        // the delay is skipped at time scale zero.
        if (Time.timeScale != 0)
            yield return new WaitForSeconds(0.3f);
        QuitMaskHandler();
        // The answer event fires before the box closes.
        if (act != null)
            act.Invoke();
        CloseSelf();
    }

 
    public void OnCancelButtonClick()
    {
        StartCoroutine(WaitAnimationComplete(() =>
        {
            GameEntry.Event.Fire(Game.GameConfirmEventArgs.EventId, new Game.GameConfirmEventArgs(false));
        }));
    }

    public void OnOkButtonClick()
    {
        StartCoroutine(WaitAnimationComplete(() =>
        {
            GameEntry.Event.Fire(Game.GameConfirmEventArgs.EventId, new Game.GameConfirmEventArgs(true));
        }));
    }
    private void CloseSelf()
    {
        BattleWindowManager.Instance.CloseMessageBox(this);
    }
}
