/*
 * Main-menu shop screen that shows the resource bar on open and closes it on close. The bar is
 * tied to the login window manager and uses a pop as its back action.
 */
using DG.Tweening;
using GameFramework;
using BralaVik;
using SlashUIFramework;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using GameFramework.Event;
using static BralaVik.Logic;
using TMPro;
using Game.GameFramework.Extensions.UI;

public class ShopUIForm : BaseShopUIForm
{
    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        ResourceBarManager.Instance.ShowResourceBar(new ResourceBarData(LoginWindowManager.Instance,ResourceBarBackEnum.Pop,true,false));
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        ResourceBarManager.Instance.CloseResourceBar();
    }
}
