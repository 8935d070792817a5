/*
 * Defines the UI context that opens the reward message window under the OpenRewardUI name with
 * message format.
 */
using SlashUIFramework;
using BralaVik;
using static BralaVik.Logic;
using DG.Tweening;
using GameFramework;
using UnityEngine;
using SuperScrollView;

namespace BralaVik
{
    public class LevelRewardUIContext : UIContext
    {
        public LevelRewardUIContext() : base(UINameConst.OpenRewardUI, UIContext.UIFormat.UI_Message)
        {
        }
    }
}
