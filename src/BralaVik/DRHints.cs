/*
 * Describes a hint row (id, group, text key, weight) and picks one hint key at random from a set
 * of ids, with chance proportional to weight. GetHintKey reads its rows from the framework's
 * DRHints table, so that table must be loaded before the first call.
 */
using System;
using System.Collections.Generic;
using GameFramework.DataTable;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 提示信息
    /// </summary>
    public class DRHints : IDataRow
    {
        /// <summary>
        /// Example: weights 1, 3 and 6 give a total of 10. Random.Range(0, 10) returns 0 to 9,
        /// excluding the upper bound, so 0 picks the first hint, 1 to 3 the second, and 4 to 9 the
        /// third. An id listed twice is added twice, so its weight counts double.
        /// </summary>
        public static string GetHintKey(int[] ids)
        {
            List<DRHints> drHints = new List<DRHints>();
            int weightTotal = 0;
            for (int i = 0; i < ids.Length; i++)
            {
                DRHints hint = GameEntry.DataTable.GetDataTable<DRHints>().GetDataRow(ids[i]);
                drHints.Add(hint);
                weightTotal += hint.Weight;
            }

            //按权重随机选取提示
            int weight = UnityEngine.Random.Range(0, weightTotal);
            int beginWeight = 0;
            for (int i = 0; i < drHints.Count; i++)
            {
                beginWeight += drHints[i].Weight;
                if (weight < beginWeight)
                {
                    return drHints[i].Key;
                }
            }
            // Reached when ids is empty or every weight is zero. Random.Range(0, 0) returns 0,
            // which is never below a running total of 0.
            return String.Empty;
        }
        /// <summary>
        /// Group is stored as a plain int and is not converted to this enum anywhere in this class.
        /// </summary>
        public enum HintGroupEnum
        {
            None =0,
            Fail = 1,//玩家通关失败
            Success =2 //玩家通关成功
        }
        
        /// <summary>
        /// 获取编号。
        /// </summary>
        public int Id
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 所属组别
        /// </summary>
        public int Group
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 提示语key
        /// </summary>
        public string Key
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 随机权重
        /// </summary>
        public int Weight
        {
            get;
            protected set;
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] data = dataRowText.SplitDataRow();
            int index = 0;
            index++; //lineNum
            Id = int.Parse(data[index++]);
            Group = int.Parse(data[index++]);
            Key = data[index++];
            Weight = int.Parse(data[index++]);
            
        }
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRHints>();
        }
    }
}
