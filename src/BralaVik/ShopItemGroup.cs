/*
 * Binds one row of the shop list. ShopItemGroup enables one child per item, hides the rest and
 * wraps each enabled child in a ShopItem. ShopItem finds its gold text, price text and icon by
 * child name and fills in their values. It also points the child's button at a handler that adds
 * the item's gold.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BralaVik
{
    public class ShopItemGroup: MonoBehaviour
    {
        /// <summary>
        /// Rebuilt on every InitShopping call, dropping the wrappers from the previous binding.
        /// </summary>
        private List<ShopItem> mShopItems = new List<ShopItem>();
    
        public void InitShopping(List<ShopData> shops)
        {
            mShopItems.Clear();
            var childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                var child = transform.GetChild(i).gameObject;
                // With three children and two items, children 0 and 1 are shown and bound and
                // child 2 is hidden. Items beyond the child count are ignored.
                if (i < shops.Count)
                {
                    child.SetActive(true);
                    mShopItems.Add(new ShopItem(child,shops[i]));
                }
                else
                {
                    child.SetActive(false);
                }
            }
        }
    }

    public class ShopItem
    {
        private GameObject mItemObject;
        private ShopData mShopData;

        private TMPro.TextMeshProUGUI mGoldText;
        private TMPro.TextMeshProUGUI mPriceText;
        private UnityEngine.UI.Image mIconImage;
    
        public ShopItem(GameObject itemObj,ShopData shop)
        {
            mItemObject = itemObj;
            mShopData = shop;
            // A null entry leaves the object's texts, icon and button unchanged.
            if (shop == null)
            {
                return;
            }
            
            InitComponent();
            RefreshItem();
        }

        private void InitComponent()
        {
            if (mItemObject != null)
            {
                // Searches the object and its descendants by name. If several share a name, the
                // last match found wins.
                var trans = mItemObject.GetComponentsInChildren<Transform>();
                foreach (var child in trans)
                {
                    if (child.name == "Text_Gold")
                    {
                        mGoldText = child.GetComponent<TMPro.TextMeshProUGUI>();
                    }
                    else if (child.name == "Text_Money")
                    {
                        mPriceText = child.GetComponent<TMPro.TextMeshProUGUI>();
                    }
                    else if (child.name == "Image_Icon")
                    {
                        mIconImage = child.GetComponent<UnityEngine.UI.Image>();
                    }
                }
                
                var btn = mItemObject.GetComponentInChildren<UnityEngine.UI.Button>();
                // Listeners are cleared first because the same child may be bound again. Otherwise
                // handlers would stack and add gold several times per click.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(OnShopItemClick);
            }
        }

        private void OnShopItemClick()
        {
            Logic.Common.UpdateGold(mShopData.shopTable.Gold);
        }

        private void RefreshItem()
        {
            if (mGoldText!=null)
            {
                mGoldText.text = mShopData.shopTable.Gold.ToString();
            }

            if (mPriceText != null)
            {
                // The price is passed as the "Money" parameter of the localized text, not set as
                // raw text.
                GameEntry.LocalizeComponent.SetParam(mPriceText, "Money", mShopData.price);
            }

            if (mIconImage!=null)
            {
                mIconImage.sprite = GameAtalasResource.Instance.GetSprite("Main", mShopData.shopTable.Image);
            }
        }
    }
}
