/*
 * Small popup that previews a phase reward without granting it. Placed near the tap position, it
 * shows gold or the item's bottom icon with the base amount, plays its "in" animation and closes
 * from its button.
 */
using BralaVik;
using SlashUIFramework;
using Game.GameFramework.Extensions.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardReviewUIForm : UGuiFormLogic
{
    [SerializeField]
    private Button mCloseButton;
    [SerializeField]
    private TextMeshProUGUI mNumText;
    [SerializeField]
    private Transform mContentTrans;
    [SerializeField]
    private Image mGoldImage;
    [SerializeField]
    private Image mItemImage;

    private string iconName = string.Empty;

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        // Added once in OnInit rather than OnOpen, so reopening does not stack listeners.
        mCloseButton.onClick.AddListener(OnCloseButtonClick);
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        SetRewardPosition();

        BoxWindowData boxData = (BoxWindowData)userData;
        var phaseReward = (DRPhaseUnlock)boxData.UserData;
        int itemId = phaseReward.Reward[0];
        int num = phaseReward.Reward[1];

        // An item id of 0 means gold; otherwise the item's IconInBottom sprite comes from the
        // LoginItem atlas.
        if(itemId == 0)
        {
            mGoldImage.gameObject.SetActive(true);
            mItemImage.gameObject.SetActive(false);
        }
        else
        {
            mGoldImage.gameObject.SetActive(false);
            mItemImage.gameObject.SetActive(true);
            var item = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(itemId);
            iconName = item.IconInBottom;
            mItemImage.sprite = GameAtalasResource.Instance.GetSprite("LoginItem", iconName);
        }

        // Shows the base amount only; no ad multiplier applies here.
        mNumText.text = num.ToString();

        DoPlay("in");
    }

    private void SetRewardPosition()
    {
        Vector3 pos;
        Canvas canvas = transform.GetComponent<Canvas>();
        // Converts the mouse position to a world point on the canvas plane and offsets it 78 left
        // and 65 up. It then pins local x to 270, so only the height follows the tap.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(
            canvas.transform as RectTransform,
            Input.mousePosition, canvas.worldCamera,
            out pos);
        pos -= new Vector3(78, -65, 0);
        mContentTrans.position = pos;

        Vector3 curPos = mContentTrans.localPosition;
        mContentTrans.localPosition = new Vector3(270, curPos.y, 0);
    }

    private void OnCloseButtonClick()
    {
        BaseWindowMananger.Instance.CloseMessageBox(this);
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        // Rewinds the animations so the next opening plays "in" from the start.
        RewindAnimation();
    }
}
