/*
 * Parses a UI sound row into id, asset name, priority and volume. It skips column 0 and an
 * unstored text column between the id and the asset name.
 */
using GameFramework;
using GameFramework.DataTable;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 保存游戏UI音频相关数据
    /// </summary>
    public class DRUISound : IDataRow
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
        /// 获取优先级。
        /// </summary>
        public int Priority
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取音量。
        /// </summary>
        public float Volume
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
            // This skipped text column must stay in this position, or every later field shifts by
            // one.
            index++;//Text
            AssetName= data[index++];
            Priority = int.Parse(data[index++]);
            // Volume is stored as written; nothing here clamps it to a range.
            Volume = float.Parse(data[index++], CultureInfo.InvariantCulture);
        }

        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRUISound>();
        }
    }
}
