/*
 * Panel for a locked phase. InitUI shows the stars still needed and the unlock price, then lays
 * out a text, number, icon and text row and centers it. OnUnlockPhaseClick pays for the phase and
 * runs the callback given to SetBuyClickHandler.
 */
using BralaVik;
using static BralaVik.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PhaseLockUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI mNumText;
    [SerializeField] private TextMeshProUGUI mFirstDesText;
    [SerializeField] private TextMeshProUGUI mEndDesText;
    [SerializeField] private Image mImageIcon;
    [SerializeField] private TextMeshProUGUI mTitleText;
    [SerializeField] private TextMeshProUGUI mCostMoneyText;
    [SerializeField] private Transform mDesTrans;
    [SerializeField] private Button mBuyButton;

    private int phase;
    private System.Action showLevelAction;

    /// <summary>
    /// Horizontal gap, in local units, between the row's parts.
    /// </summary>
    private float space = 5;
    public void SetBuyClickHandler(System.Action showPhaseLevelAction)
    {
        showLevelAction = showPhaseLevelAction;
    }

    public void InitUI(int phaseId)
    {
        phase = phaseId;
        var phaseReward = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(phaseId);

        // Stars the phase requires minus all stars earned; this is zero or negative once enough
        // stars are earned.
        int starNum = phaseReward.Stars - Logic.Level.GetAllLevelStars();
        mNumText.text = starNum.ToString();

        // The Chinese language shows RmbPrice; any other language shows Price.
        string cost = I2.Loc.LocalizationManager.CurrentLanguage == "Chinese" ? phaseReward.RmbPrice.ToString() : phaseReward.Price.ToString();

        GameEntry.LocalizeComponent.SetParam(mTitleText, "STAGE", phaseId.ToString());
        GameEntry.LocalizeComponent.SetParam(mCostMoneyText, "Money", cost);


        // Example with text widths 100, 20 and 80, the 43-unit icon and a space of 5: the number
        // sits at x 105, the icon at 130 and the end text at 178. The total is 258, so the row
        // shifts by -129 to center.
        float firstDesWidth = mFirstDesText.preferredWidth;
        float numWidth = mNumText.preferredWidth;
        float iconWidth = 43;
        float endDesWidth = mEndDesText.preferredWidth;
        float total = firstDesWidth;
        float height = mFirstDesText.GetComponent<RectTransform>().sizeDelta.y;
        mFirstDesText.GetComponent<RectTransform>().sizeDelta = new Vector2(total, height);
        total += space;
        mNumText.transform.localPosition = new Vector3(total, mNumText.transform.localPosition.y, 0);
        mNumText.GetComponent<RectTransform>().sizeDelta = new Vector2(numWidth, height);
        total += numWidth + space;

        mImageIcon.transform.localPosition = new Vector3(total, 0, 0);
        mImageIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(iconWidth, height);
        total += iconWidth + space;

        mEndDesText.transform.localPosition = new Vector3(total, 0, 0);
        mEndDesText.GetComponent<RectTransform>().sizeDelta = new Vector2(endDesWidth, height);
        total += endDesWidth;
        float half = total/2;
        mDesTrans.localPosition = new Vector3(-half, mDesTrans.localPosition.y, 0);
    }

    private void OnUnlockPhaseClick()
    {
        // Pays to unlock the stored phase, then lets the caller refresh its levels.
        Logic.Level.MoneyUnlockPhase(phase);
        showLevelAction?.Invoke();
    }
}
