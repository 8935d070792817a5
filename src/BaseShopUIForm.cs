/*
 * Shows the shop as a scrolling list whose rows each hold up to three items, and clears the
 * opening mask 0.3 seconds after every open. The first open fetches the item list and sizes the
 * list view. Later opens only refresh the rows already shown, so the item list is read once per
 * form instance.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BralaVik;
using static BralaVik.Logic;
using SlashUIFramework;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using Game.GameFramework.Extensions.UI;


public class BaseShopUIForm: UGuiFormLogic
{
    protected GameObject[] mFixedShopItemsObject;
    [SerializeField]
    private LoopListView2 mShopListView;

    // 每个商店组有多少个商品
    protected readonly int shopItemGroup = 3;

    protected List<ShopData> mAllShops;

    protected int shopRows;

    private bool isInit;

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        isInit = false;
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        if (!isInit)
        {
            isInit = true;
            mAllShops = Shop.ShopItems();
            // Rows are counted by ceiling division: 7 items give 7 / 3 = 2 rows plus one for the
            // remainder, so 3 rows, and the last row holds one item.
            shopRows = mAllShops.Count / shopItemGroup;
            if (mAllShops.Count % shopItemGroup > 0)
            {
                shopRows++;
            }
            mShopListView.InitListView(shopRows,OnGetItemByIndex);
        }
        else
        {
            mShopListView.RefreshAllShownItem();
        }
        
        // Vertical scrolling is enabled only when there are more than two rows.
        bool canVertical = shopRows > 2;
        mShopListView.ScrollRect.vertical = canVertical;
        
        StartCoroutine(AnimationComplete());
    }

    private IEnumerator AnimationComplete()
    {
        yield return new WaitForSeconds(0.3f);
        QuitMaskHandler();
    }
    
    private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView,int index)
    {
        if (index < 0)
        {
            return null;
        }
        var item = listView.NewListViewItem("ShopItems");
        var itemGroup = item.GetComponent<ShopItemGroup>();
        List<ShopData> currentShoppingItems = new List<ShopData>();
        for (int i = 0; i < shopItemGroup; i++)
        {
            // Row index 2 maps to items 6, 7 and 8. Indices past the end are skipped, so the last
            // row may get fewer than three items.
            int realIndex = index * shopItemGroup + i;
            if (realIndex < mAllShops.Count)
            {
                currentShoppingItems.Add(mAllShops[realIndex]);
            }
            
        }
        itemGroup.InitShopping(currentShoppingItems);
        return item;
    }
}
