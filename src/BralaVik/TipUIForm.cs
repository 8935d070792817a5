/*
 * Short tip form. On open it sets its text from the localisation term in TipWindowData.UserData
 * and plays the "move" tweens. Closing rewinds them, and OnHideTip closes the form through
 * TipWindowManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.GameFramework.Extensions.UI;
using TMPro;
using SlashUIFramework;

namespace BralaVik
{
    public class TipUIForm : UGuiFormLogic
    {
        [SerializeField]
        private TextMeshProUGUI mTipText;

        public TipUIForm()
        {

        }

        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // A non-null user data of another type makes this cast throw; null leaves the text as
            // it was.
            TipWindowData userdata = (SlashUIFramework.TipWindowData) userData;
            if (userdata != null)
            {
                GameEntry.LocalizeComponent.SetLocalizeTerm(mTipText.gameObject, userdata.UserData.ToString());
            }

            DoPlay("move");
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            RewindAnimation();
        }

        public void OnHideTip()
        {
            TipWindowManager.Instance.CloseTip(this);
        }
    }
}
