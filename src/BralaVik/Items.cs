/*
 * Tracks two sets of item counts. mPermanentItemCountDict is an in-memory tally cleared by
 * CleanPermanentItem. mSaveItemData caches the counts stored in save data; InitSaveItemData loads
 * it and SaveItemNum writes through it. The other helpers read the DRItems table, and
 * CreateCoinItemNumber rolls a level-based coin amount and credits it to the player's gold at
 * once.
 */
using static BralaVik.Constant;
using System.Collections.Generic;
namespace BralaVik
{
    public static partial class Logic
    {
        public static class Items
        {
            /// <summary>
            /// 永久道具Id和数量
            /// </summary>
            public static Dictionary<int, int> mPermanentItemCountDict = new Dictionary<int, int>();
            /// <summary>
            /// 本地存储的道具Id数据
            /// </summary>
            public static Dictionary<int, int> mSaveItemData = new Dictionary<int, int>();

            /// <summary>
            /// 永久道具是否够用
            /// </summary>
            /// <param name="itemId"></param>
            /// <returns></returns>
            public static bool IsPermanentItemEnough(int itemId)
            {
                // Absent ids count as 0, so they are never enough.
                return GetPermanentItemCount(itemId) > 0;
            }

            /// <summary>
            /// 使用一次道具
            /// </summary>
            /// <param name="itemId"></param>
            /// <param name="count"></param>
            /// <returns></returns>
            public static bool UsePermanentItem(int itemId, int count)
            {
                // count replaces the stored value rather than being subtracted from it; for
                // example, with 3 held, UsePermanentItem(id, 2) leaves 2. When the current count
                // is 0 or less, nothing changes and false is returned.
                if (IsPermanentItemEnough(itemId))
                {
                    mPermanentItemCountDict[itemId] = count;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Adds one, creating the entry at 1 for a new id.
            /// </summary>
            public static void AddPermanentItemCount(int itemId)
            {
                if (mPermanentItemCountDict.ContainsKey(itemId))
                {
                    mPermanentItemCountDict[itemId] = mPermanentItemCountDict[itemId] + 1;
                }
                else
                {
                    mPermanentItemCountDict.Add(itemId, 1);
                }
            }

            /// <summary>
            /// 得到某道具当前数量
            /// </summary>
            /// <param name="itemId"></param>
            /// <returns></returns>
            public static int GetPermanentItemCount(int itemId)
            {
                if (mPermanentItemCountDict.ContainsKey(itemId))
                {
                    return mPermanentItemCountDict[itemId];
                }
                return 0;
            }

            /// <summary>
            /// 清除一局游戏中获得的临时道具
            /// </summary>
            public static void CleanPermanentItem()
            {
                mPermanentItemCountDict.Clear();
            }



            /// <summary>
            /// 得到道具表数据
            /// </summary>
            /// <returns></returns>
            public static DRItems[] GetDrItems()
            {
                return GameEntry.DataTable.GetDataTable<DRItems>().GetAllDataRows();
            }

            public static DRItems GetDrItems(int id)
            {

                return GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
            }

            /// <summary>
            /// 道具表固定道具
            /// </summary>
            /// <returns></returns>
            public static List<DRItems> GetFixedDrItems()
            {
                // Iterates every row and keeps those with a positive IsFixed flag, in the table's
                // enumeration order.
                var data = GameEntry.DataTable.GetDataTable<DRItems>().GetEnumerator();
                var list = new List<DRItems>();
                while (data.MoveNext())
                {
                    if (data.Current.IsFixed > 0)
                    {
                        list.Add(data.Current);
                    }
                }
                return list;
            }


            /// <summary>
            /// 道具Id对应名称
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public static string GetItemName(int id)
            {
                var drItem = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
                if(drItem != null)
                {
                    return drItem.Name;
                }
                return string.Empty;
            }

            /// <summary>
            /// 是否解锁
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public static bool IsUnlockItem(int id)
            {
                var data = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
                // An item is unlocked once the highest level reached is at least its Unlock value;
                // for example, Unlock 10 needs MaxLevelId 10 or more.
                if (Logic.Common.MaxLevelId < data.Unlock)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// 道具Id对应道具持续时间
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public static int GetTime(int id)
            {
                var drItem = GameEntry.DataTable.GetDataTable<DRItems>().GetDataRow(id);
                if(drItem != null)
                {
                    return drItem.Time;
                }
                // -1 marks an id with no table row.
                return -1;
            }

            /// <summary>
            /// 存储在本地的所有道具数量
            /// </summary>
            public static void InitSaveItemData()
            {
                // Only items with a saved key are cached, and the others read as 0 through
                // GetItemNum. Because it uses Add, it must run once on an empty cache, or a
                // repeated id throws.
                var data = GetDrItems();
                for (int i = 0; i < data.Length; i++)
                {
                    var key = string.Format(Constant.Items.ItemNumber, data[i].Id);
                    if (Utility.SaveData.instance.KeyExists(key))
                    {
                        var num = Utility.SaveData.instance.Load<int>(key);
                        mSaveItemData.Add(data[i].Id, num);
                    }
                }
            }
            /// <summary>
            /// 保存id数量
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public static int GetItemNum(int id)
            {
                if (mSaveItemData.ContainsKey(id))
                {
                    return mSaveItemData[id];
                }
                return 0;
            }

            /// <summary>
            /// Three item types also update an SDK user property. The value is written to save data
            /// first, then the cache entry is updated or created.
            /// </summary>
            public static void SaveItemNum(int id, int num)
            {
                if (id == (int)ItemType.Shield)
                {
                    GameEntry.Sdk.SetUserProperty("guard", num.ToString());
                }
                else if (id == (int)ItemType.DartBomb)
                {
                    GameEntry.Sdk.SetUserProperty("bomb", num.ToString());
                }
                else if (id == (int)ItemType.SuperSlash)
                {
                    GameEntry.Sdk.SetUserProperty("fireslade", num.ToString());
                }
                Utility.SaveData.instance.Save(string.Format(Constant.Items.ItemNumber, id), num);

                if (mSaveItemData.ContainsKey(id))
                {
                    mSaveItemData[id] = num;
                }
                else
                {
                    mSaveItemData.Add(id, num);
                }
            }

            /// <summary>
            /// 产生掉落金币道具
            /// </summary>
            /// <returns></returns>
            public static int CreateCoinItemNumber(DRItems item)
            {
                var levelId = Statistics.instance.LevelData.id;
                var minNum = 0;
                var maxNum = 0;
                // The level bands pick the range; levels 201–300 and levels 301 and up form the
                // top two bands.
                if(levelId <= 50)
                {
                    minNum = 1;
                    maxNum = 5;
                } else if(levelId >= 51 && levelId <= 100)
                {
                    minNum = 1;
                    maxNum = 10;
                } else if(levelId >= 101 && levelId <= 150)
                {
                    minNum = 5;
                    maxNum = 15;
                } else if(levelId >= 151 && levelId <= 200)
                {
                    minNum = 5;
                    maxNum = 20;
                } else if(levelId >= 201 && levelId<= 300)
                {
                    minNum = 10;
                    maxNum = 20;
                } else if(levelId >=301)
                {
                    minNum = 10;
                    maxNum = 25;
                }
                // Unity's int Random.Range excludes its upper bound, hence maxNum + 1; for
                // example, level 120 yields 5 to 15 inclusive.
                var coinNum = UnityEngine.Random.Range(minNum, maxNum + 1);
                // The coins are credited and saved here; the return value only reports the amount.
                Logic.Common.UpdateGold(coinNum);
                return coinNum;
            }
        }
    }
}
