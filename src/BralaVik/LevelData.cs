/*
 * Plain data holders for saved progress and shop entries. LevelSaveData maps an int key to
 * LevelData records, LevelPhaseSaveData maps an int key to PhaseSaveData stage records, and
 * ParamData pairs a string key with an int-to-int map. Only ShopData does work: it looks up its
 * DRShop row as it is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Localization;

namespace BralaVik
{
    public class LevelData
    {
        [SerializeField]
        public System.Int32 id { get; set; }
        [SerializeField]
        public System.Int32 bestTime { get; set; }
        [SerializeField]
        public System.Int32 maxScore { get; set; }
        [SerializeField]
        public System.Int32 maxStars { get; set; }
        [SerializeField]
        public System.Int32 minSlashNum { get; set; }
        [SerializeField]
        public System.Single maxSlashPercent { get; set; }
        [SerializeField]
        public System.Single dropdownCoinCount { get; set; }
        [SerializeField]
        public System.Int32 IsGetExtraReward { get; set; }
    }

    public class LevelSaveData
    {
        [SerializeField]
        public Dictionary<int, LevelData> LevelDatas = new Dictionary<int, LevelData>();
    }

    public class PhaseSaveData
    {
        [SerializeField]
        public System.Int32 Stars;
        /// <summary>
        /// On a new record both flags start false and Stars starts at 0.
        /// </summary>
        [SerializeField]
        public System.Boolean IsReward = false;
        [SerializeField]
        public System.Boolean IsUnlock = false;
    }

    public class LevelPhaseSaveData
    {
        [SerializeField]
        public Dictionary<System.Int32, PhaseSaveData> phaseData { get; set; }
    }

    public class ParamData
    {
        public ParamData()
        {

        }

        public ParamData(System.String key, Dictionary<System.Int32, System.Int32> val)
        {
            this.key = key;
            this.val = val;
        }

        [SerializeField]
        public System.String key { get; set; }
        [SerializeField]
        public Dictionary<System.Int32, System.Int32> val { get; set; }
    }

    public class ShopData
    {
        public string id;
        public string name;
        public string price;
        public DRShop shopTable;

        public ShopData(string id, string name, string price)
        {
            this.id = id;
            this.name = name;
            this.price = price;
            // Takes the first DRShop row whose WebItemID equals id, so the DRShop table must
            // already be loaded before any ShopData is built.
            this.shopTable = GameEntry.DataTable.GetDataTable<DRShop>().GetDataRow(dr => dr.WebItemID == id);
        }
    }
}
