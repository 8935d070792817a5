/*
 * Owns the single resource bar form. The first ShowResourceBar opens it in the "resourceBar" group
 * with the data as user data. The open-success handler spots a ResourceBarData and caches the form
 * logic; later calls only re-show that cached form with new data. Closing only hides it.
 */

using GameFramework;
using GameFramework.Fsm;
using GameFramework.Event;

using UnityGameFramework.Runtime;

using UnityEngine;
using Game.GameFramework.Extensions.UI;
using SlashUIFramework;

namespace BralaVik
{
    /// <summary>
    /// Settings for one display of the bar; defaults are no manager, back by Pop, and neither count
    /// shown.
    /// </summary>
    public class ResourceBarData
    {
        public ResourceBarBackEnum BackEnum;
        public WindowManager Manager;
        public bool HasGold;
        public bool HasStar;

        public ResourceBarData(WindowManager manager = null, ResourceBarBackEnum back = ResourceBarBackEnum.Pop, bool isGold = false, bool isStar = false)
        {
            Manager = manager;
            BackEnum = back;
            HasGold = isGold;
            HasStar = isStar;
        }
    }

    public class ResourceBarManager
    {
        public static ResourceBarManager Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new ResourceBarManager();
                }
                return instance;
            }
        }

        private static ResourceBarManager instance;

        private ResourceBarUIForm mResourcebarUI;

        private ResourceBarManager()
        {
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenResourceBarSuccess);
        }

        public void ShowResourceBar(ResourceBarData data)
        {
            if(mResourcebarUI == null)
            {
                GameEntry.UI.OpenUIForm(BralaVik.Utility.Asset.GetUIFormAsset(UINameConst.ResourceBarUI), "resourceBar", data);
            }
            else
            {
                mResourcebarUI.ShowResourcebar(data);
            }
        }

        public void CloseResourceBar()
        {
            if(mResourcebarUI != null)
            {
                mResourcebarUI.HideResourcebar();
            }
        }

        private void OnOpenResourceBarSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            if (ne != null)
            {
                ResourceBarData data = ne.UserData as ResourceBarData;
                // The exact type check skips subclasses of ResourceBarData and every other user
                // data, including forms of other managers reported on the same event.
                if (data == null || data.GetType() != typeof(ResourceBarData))
                {
                    return;
                }
                mResourcebarUI = (ResourceBarUIForm)ne.UIForm.Logic;
            }
        }
    }
}
