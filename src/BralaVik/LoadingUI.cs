/*
 * Declares a loading request that pairs a LoadingType with any user data, and the context that
 * opens the loading UI in the loading form format.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;
using SlashUIFramework;
using UnityEngine.UI;

namespace BralaVik
{
    public class LoadingParam
    {
        public LoadingType type;
        public object userData;

        public LoadingParam(LoadingType loadType, object userData)
        {
            this.type = loadType;
            this.userData = userData;
        }
    }

    public class LoadingUIContext : UIContext
    {
        public LoadingUIContext() : base(UINameConst.LoadUI,UIFormat.Loading_Form)
        {

        }
    }
}
