/*
 * Keeps a runtime list of ShopData entries managed by AddShopData and ClearShopData, and lazily
 * splits the DRShop table into fixed and rolling lists. Reading either property builds both lists
 * on first use.
 */
using System.Collections.Generic;
using static BralaVik.Constant;
namespace BralaVik
{
    public static partial class Logic
    {
        public static class Shop
        {
            static List<ShopData> shopDatas = new List<ShopData>();
            static List<DRShop> fixedShops;
            static List<DRShop> rollingShops;

            public static void AddShopData(ShopData data)
            {
                shopDatas.Add(data);
            }

            public static void ClearShopData()
            {
                shopDatas.Clear();
            }

            public static List<ShopData> ShopItems()
            {
                // Returns the live list, so callers see later additions and can change its
                // contents.
                return shopDatas;
            }

            public static List<DRShop> FixedShops
            {
                get
                {
                    if (fixedShops == null)
                    {
                        InitShops();
                    }
                    return fixedShops;
                }
            }

            public static List<DRShop> RollingShops
            {
                get
                {
                    if (rollingShops == null)
                    {
                        InitShops();
                    }
                    return rollingShops;
                }
            }
            /// <summary>
            /// Every row goes into rollingShops, and fixedShops is created empty.
            /// </summary>
            static void InitShops()
            {
                var datas = GameEntry.DataTable.GetDataTable<DRShop>().GetAllDataRows();
                fixedShops = new List<DRShop>();
                rollingShops = new List<DRShop>();
                for (int i = 0; i < datas.Length; i++)
                {
                    var item = datas[i];
                    rollingShops.Add(item);
                }
            }
        }
    }
}
