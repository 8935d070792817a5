/*
 * Parses a music table row into its id and asset name. It skips column 0 and a text column between
 * the two, and uses the asset name exactly as written.
 */
using GameFramework;
using GameFramework.DataTable;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 保存音乐的资源
    /// </summary>
    public class DRMusic : IDataRow
    {
        /// <summary>
        /// 获取资源名。
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取唯一编号。
        /// </summary>
        public int Id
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
            // The text column is stepped over and not stored, so it must stay between the id and
            // asset name columns.
            index++;//Text
            AssetName= data[index++];
        }

        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRMusic>();
        }
    }
}
