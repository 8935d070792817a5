/*
 * Drives the four item buttons of the battle screen. BattleFixedItemGroup finds Button_Prop1 to
 * Button_Prop4 on the form, attaches a FixedItem to each and hands it the item row at the same
 * position. A click on a usable slot calls back UseItems, which lowers the stored count, notifies
 * the owner through OnUseFixedItem and refreshes every slot. Each FixedItem derives its lock,
 * count, buy and enabled display from the stored item data, its own isEnable flag and the
 * statistics' CanUseItem.
 */
using SlashUIFramework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BralaVik
{
    public class BattleFixedItemGroup
    {
        #region Fields

        ///使用道具操作
        OnUseFixedItem onUseItems;


        GameController controller;

        ///保存物品链表
        List<FixedItem> fixedItems = new List<FixedItem>();

        #endregion

        #region Constructors


        /// <summary>
        /// Called with the item row after a use has been saved.
        /// </summary>
        public delegate void OnUseFixedItem(DRItems items);

        public BattleFixedItemGroup(Game.GameFramework.Extensions.UI.UGuiFormLogic uiForm, BaseController controller, List<DRItems> items, OnUseFixedItem useFixedItem)
        {
            this.onUseItems = useFixedItem;

            FixedItem itemOperate1 = uiForm.GetChildComponent<Button>("Button_Prop1").gameObject.GetOrAddComponent<FixedItem>();
            FixedItem itemOperate2 = uiForm.GetChildComponent<Button>("Button_Prop2").gameObject.GetOrAddComponent<FixedItem>();
            FixedItem itemOperate3 = uiForm.GetChildComponent<Button>("Button_Prop3").gameObject.GetOrAddComponent<FixedItem>();
            FixedItem itemOperate4 = uiForm.GetChildComponent<Button>("Button_Prop4").gameObject.GetOrAddComponent<FixedItem>();

            // Items are assigned by position; slots beyond the list's length get null and show as
            // locked. For example, two items fill Prop1 and Prop2 and lock Prop3 and Prop4.
            int count = items.Count;
            itemOperate1.InitItem(controller, count > 0 ? items[0] : null, UseItems);
            itemOperate2.InitItem(controller, count > 1 ? items[1] : null, UseItems);
            itemOperate3.InitItem(controller, count > 2 ? items[2] : null, UseItems);
            itemOperate4.InitItem(controller, count > 3 ? items[3] : null, UseItems);

            fixedItems.Add(itemOperate1);
            fixedItems.Add(itemOperate2);
            fixedItems.Add(itemOperate3);
            fixedItems.Add(itemOperate4);
        }

        #endregion

        #region Properties
        /// <summary>
        /// 战斗中可供使用的固定道具列表
        /// </summary>
        /// <value>The fixed items.</value>
        public List<FixedItem> FixedItems
        {
            get { return fixedItems; }
        }

        #endregion


        #region Public Method

        /// <summary>
        /// 外界刷新道具数
        /// </summary>
        public void Refresh()
        {
            for (int i = 0; i < fixedItems.Count; i++)
            {
                fixedItems[i].RefreshItem();
            }
        }

        /// <summary>
        /// 使用道具
        /// </summary>
        /// <param name="item"></param>
        public void UseItems(DRItems item)
        {
            // A stored count of 0 gives -1, so nothing is saved, no callback fires and no slot
            // refreshes; a count of 1 is saved as 0 before the callback.
            int newValue = Logic.Items.GetItemNum(item.Id) - 1;

            if (newValue > -1)
            {
                Logic.Items.SaveItemNum(item.Id, newValue);
            }
            else
            {
                return;
            }

            if (onUseItems != null)
            {
                onUseItems(item);
            }

            // Every slot is refreshed, not only the used one.
            Refresh();
        }

        /// <summary>
        /// 设置道具是否可用
        /// </summary>
        /// <param name="itemID">道具ID</param>
        /// <param name="status">是否可用</param>
        public void SetItemEnable(int itemID, bool status)
        {
            for (int i = 0; i < fixedItems.Count; i++)
            {
                FixedItem item = fixedItems[i];
                // Only the first slot holding that item id is changed and refreshed; an id with no
                // slot changes nothing.
                if (item.items != null && item.items.Id == itemID)
                {
                    item.isEnable = status;
                    item.RefreshItem();
                    return;
                }
            }
        }

        public void Init()
        {
            // Re-enables every slot without refreshing it, so the display changes only on the next
            // RefreshItem.
            for (int i = 0; i < fixedItems.Count; i++)
            {
                FixedItem item = fixedItems[i];
                item.isEnable = true;
            }
        }


        #endregion
    }


    public class FixedItem : MonoBehaviour
    {
        private enum ItemStateEnum
        {
            /// <summary>
            /// 道具未解锁
            /// </summary>
            Locked = 0,
            /// <summary>
            /// 道具解锁, 已有
            /// </summary>
            Normal = 1,
            /// <summary>
            /// 道具解锁, 但未有, 需购买
            /// </summary>
            Buy = 2,
        }
        Image IconImage;

        Button mButton;

        TMPro.TextMeshProUGUI numText;

        GameObject lockObject;


        GameObject addImgObject;

        /// <summary>
        /// State computed in the last RefreshItem; OnItemClick decides by it, so it can lag behind
        /// the stored count until the next refresh.
        /// </summary>
        ItemStateEnum state;

        public DRItems items { get; private set; }

        BattleFixedItemGroup.OnUseFixedItem onUse;

        /// <summary>
        /// Set per slot by the group; when false an unlocked slot is dimmed and not clickable.
        /// </summary>
        public bool isEnable = true;

        #region method

        void InitComponent()
        {
            mButton = transform.GetComponent<Button>();
            mButton.onClick.AddListener(OnItemClick);
            // GetComponentsInChildren includes this object and all descendants, so these children
            // can sit at any depth; if a name appears more than once, the last one found is kept.
            foreach (Transform child in transform.GetComponentsInChildren<Transform>())
            {
                if (child.name == "Text_Num")
                {
                    numText = child.GetComponent<TMPro.TextMeshProUGUI>();
                }
                else if (child.name == "Icon_Item")
                {
                    IconImage = child.GetComponent<Image>();
                }
                else if (child.name == "Icon_Lock")
                {
                    lockObject = child.gameObject;
                }
                else if (child.name == "Icon_Add")
                {
                    addImgObject = child.gameObject;
                }
            }
        }

        /// <summary>
        /// 初始化道具按钮
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="item"></param>
        /// <param name="useItem"></param>
        public void InitItem(BaseController controller, DRItems item, BattleFixedItemGroup.OnUseFixedItem useItem)
        {
            this.items = item;
            this.onUse = useItem;
            isEnable = true;
            // Components are looked up before the first refresh, which uses all of them.
            this.InitComponent();
            this.RefreshItem();
        }

        /// <summary>
        /// 道具物品发生变化时刷新
        /// </summary>
        public void RefreshItem()
        {
            int num = 0;
            if (items != null)
            {
                num = Logic.Items.GetItemNum(items.Id);
            }

            // The count is shown only for Normal; Locked and Buy show empty text.
            state = GetState();

            switch (state)
            {
                case ItemStateEnum.Normal:
                    {
                        numText.text = num + "";
                        break;
                    }
                default:
                    {
                        numText.text = "";
                        break;
                    }
            }

            // Unlocking sets interactable first; UpdateButtonEnable may then disable the button
            // again, and the add icon below reads the final value.
            bool isUnlock = IsUnlock();
            lockObject.SetActive(!isUnlock);
            IconImage.gameObject.SetActive(isUnlock);
            mButton.interactable = isUnlock;

            if (isUnlock)
            {
                SetIcon();
                UpdateButtonEnable();
            }

            // The add icon marks an unlocked, enabled slot with no items, for example a count of 0
            // while the button is still clickable.
            bool isAddImgActive = num < 1 && isUnlock && mButton.interactable;
            addImgObject.SetActive(isAddImgActive);
        }

        void UpdateButtonEnable()
        {
            // Enabled only when the statistics allow this item and isEnable is set; a disabled
            // slot drops the icon alpha to 0.5.
            bool buttonEnable = Logic.Statistics.instance.CanUseItem(items.Id) && isEnable;

            if (buttonEnable)
            {
                IconImage.color = new Color(IconImage.color.r, IconImage.color.g, IconImage.color.b, 1);
            }
            else
            {
                IconImage.color = new Color(IconImage.color.r, IconImage.color.g, IconImage.color.b, 0.5f);
            }

            mButton.interactable = buttonEnable;
        }
        void SetIcon()
        {

            if (IconImage != null)
            {
                IconImage.sprite = GameAtalasResource.Instance.GetSprite("LoginItem", items.IconInBottom);
            }
        }

        /// <summary>
        /// 获取当前按钮的状态
        /// </summary>
        /// <returns>The state.</returns>
        ItemStateEnum GetState()
        {
            bool isUnlock = IsUnlock();

            if (isUnlock)
            {
                // Unlocked items are Normal with at least one in stock and Buy with none; a null
                // item counts as Locked.
                return Logic.Items.GetItemNum(items.Id) > 0 ? ItemStateEnum.Normal : ItemStateEnum.Buy;
            }
            else
            {
                return ItemStateEnum.Locked;
            }
        }

        bool IsUnlock()
        {
            if (items == null)
            {
                return false;
            }

            return Logic.Items.IsUnlockItem(items.Id);
        }


        #endregion

        #region Event

        void OnItemClick()
        {
            // Normal uses the item, or shows a tip when isEnable is off; Buy opens the purchase
            // box for the item; Locked does nothing.
            switch (state)
            {
                case ItemStateEnum.Normal:
                    {
                        if (!isEnable)
                        {
                            TipWindowManager.Instance.ShowTip(new TipUIContext(), "Guide_Bomb_Tips");
                            return;
                        }

                        if (onUse != null)
                        {
                            onUse(items);
                        }
                        break;
                    }
                case ItemStateEnum.Buy:
                    {
                        BattleWindowManager.Instance.ShowMessageBox(new ItemBuyUIContext(), items);
                        break;
                    }
            }
        }

        #endregion
    }
}
