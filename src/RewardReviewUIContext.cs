/*
 * Context that opens the reward review UI as a message box.
 */
using BralaVik;
using SlashUIFramework;
using UnityEngine;

public class RewardReviewUIContext : UIContext
{
    public RewardReviewUIContext() : base(UINameConst.ReviewRewardUI, UIFormat.UI_Message)
    {

    }
}
