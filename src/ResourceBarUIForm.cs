/*
 * Top bar showing gold, the total star count and a back button. Its ResourceBarData arrives at
 * init and again through ShowResourcebar. It redraws on ResourceBarRefreshEventArgs, but listens
 * only while open. The back button's action follows the data's BackEnum.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;
using Game.GameFramework.Extensions.UI;
using BralaVik;
using static BralaVik.Logic;
using TMPro;
using GameFramework.Event;

public class ResourceBarUIForm : UGuiFormLogic
{
    [SerializeField]
    private GameObject CloseBtnObj;

    [SerializeField]
    private GameObject GoldContent;
    [SerializeField]
    private GameObject StarContent;

    [SerializeField]
    private TextMeshProUGUI GoldText;
    [SerializeField]
    private TextMeshProUGUI StarText;

    private ResourceBarData mResourceData;

    /// <summary>
    /// OnInit receives the user data of the open that created this instance, so the first open
    /// draws the bar before OnOpen runs.
    /// </summary>
    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        ShowResourcebar(userData);
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        BralaVik.GameEntry.Event.Subscribe(ResourceBarRefreshEventArgs.EventId, OnRefreshResourceBar);
    }


    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        BralaVik.GameEntry.Event.Unsubscribe(ResourceBarRefreshEventArgs.EventId, OnRefreshResourceBar);
    }

    /// <summary>
    /// Does nothing until data is set. Visibility comes from the flags, and texts are filled only
    /// for shown parts, so a hidden part keeps its old text.
    /// </summary>
    private void RefreshUI()
    {
        if(mResourceData != null)
        {
            CloseBtnObj.SetActive(mResourceData.BackEnum != ResourceBarBackEnum.None);

            GoldContent.SetActive(mResourceData.HasGold);
            StarContent.SetActive(mResourceData.HasStar);

            if(mResourceData.HasGold)
            {
                GoldContent.SetActive(true);
                GoldText.text = Common.Gold.ToString();
            }

            if(mResourceData.HasStar)
            {
                StarContent.SetActive(true);
                StarText.text = Level.GetAllLevelStars().ToString();
            }
        }
    }

    /// <summary>
    /// userData must be a ResourceBarData or null; any other type makes the cast throw, and null
    /// leaves the old data cleared so RefreshUI draws nothing.
    /// </summary>
    public void ShowResourcebar(object userData)
    { 
        mResourceData = (ResourceBarData)userData;
        gameObject.SetActive(true);
        RefreshUI();
    }

    /// <summary>
    /// Only deactivates the object: the form stays open and keeps its refresh subscription.
    /// </summary>
    public void HideResourcebar()
    {
        gameObject.SetActive(false);
    }

    private void OnRefreshResourceBar(object sender, GameEventArgs e)
    {
        RefreshUI();
    }
    
    /// <summary>
    /// None matches no case and does nothing; RefreshUI hides the button for it anyway. Pop goes
    /// back on the manager named in the data.
    /// </summary>
    public void OnCloseBtnClick()
    {
        switch(mResourceData.BackEnum)
        {
            case ResourceBarBackEnum.Pop:
                mResourceData.Manager.Pop();
                break;
            case ResourceBarBackEnum.Login:
                GameEntry.Event.Fire(this, new BralaVik.GameChangeToLogin());
                break;
            case ResourceBarBackEnum.Main:
                GameEntry.Event.Fire(this, new BralaVik.GameChangeToMain(0));
                break;
        }
    }
}
