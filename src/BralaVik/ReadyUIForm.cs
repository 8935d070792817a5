/*
 * Ready prompt shown before a battle starts or resumes. It displays the stage and the level's
 * position, plays its intro animation and a start sound. On the start action it tells the game
 * which case to continue with, then closes itself. That case is a BridgeState passed in the window
 * data at open time.
 */
using GameFramework;
using GameFramework.Event;
using SlashUIFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Game.GameFramework.Extensions.UI;
using static BralaVik.Logic;

namespace BralaVik
{
    public class ReadyUIForm : UGuiFormLogic
    {
        [SerializeField]
        private TextMeshProUGUI mSliceText;

        private BridgeState stage;
        
        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            BoxWindowData user = userData as BoxWindowData;
            stage = (BridgeState) user.UserData;
            ShowSliceText();
            DoPlay("guid");
            GameSoundManager.Instance.PlayUISound("Effect_UI_GameStart", false);
        }

        private void ShowSliceText()
        {
            int currentLevel = Common.CurrentLevel.id;
            int phase = Level.GetLevelPhase(currentLevel);
            string levelText = I2.Loc.LocalizationManager.GetTermTranslation("Title_Stage").Replace("{[STAGE]}", phase.ToString());
            // A passed phase shows the stage title plus the absolute level number. Otherwise the
            // level's index within the phase is shown out of five.
            if (Common.IsPassPhase(phase))
            {
                string text = I2.Loc.LocalizationManager.GetTermTranslation("Title_Level");
                mSliceText.text = $"{levelText}\n{text} {currentLevel}";
            }
            else
            { 
                int index = Level.GetlevelIndex(currentLevel);
                // Indices 0 to 3 show "1/5" to "4/5", so index 2 gives "3/5". Index 4 and above
                // show the final label instead.
                if (index < 4)
                {
                    mSliceText.text =string.Format(
                        "{0}\n{1}/5", levelText,index+1);
                } 
                else
                {
                    mSliceText.text = string.Format(
                        "{0} \n 5 FINAL", levelText);
                }
            }
           

        }
        

        public void OnStartGame()
        {
            // Only UIStart and UIRelive fire an event, each passing its own state on. Any other
            // state just closes the message box.
            switch (stage)
            {
                case BridgeState.UIStart:
                    GameEntry.Event.Fire(this,new UItoGameEvent(BridgeState.UIStart));
                    break;
                case BridgeState.UIRelive:
                    GameEntry.Event.Fire(this,new UItoGameEvent(BridgeState.UIRelive));
                    break;
            }
            BattleWindowManager.Instance.CloseMessageBox(this);
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
            RewindAnimation();
        }
    }
}
