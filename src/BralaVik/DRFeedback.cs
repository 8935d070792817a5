/*
 * Parses a row of the combo feedback table: an id, a combo range written as min,max, the text to
 * show, its font size, and top and bottom colours. The colours are given as 0–255 RGB triples and
 * converted to Unity's 0–1 range with full opacity. Columns are read in a fixed order after the
 * skipped column 0.
 */
using System;
using System.Collections.Generic;
using GameFramework.DataTable;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 连击评价文字
    /// </summary>
    public class DRFeedback : IDataRow
    {
        /// <summary>
        /// 获取编号。
        /// </summary>
        public int Id
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 最小连击数
        /// </summary>
        public float AreaMin
        {
            get;
            protected set;
        }
        /// <summary>
        /// 最大连击数
        /// </summary>
        public float AreaMax
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 文字信息
        /// </summary>
        public string Text
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 上方字体颜色
        /// </summary>
        public Color TopColor
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 下方字体颜色
        /// </summary>
        public Color BottomColor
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
            // Example: 3,5 gives AreaMin 3 and AreaMax 5. Both values are parsed as int and then
            // stored in float properties, so a decimal such as 2.5 throws.
            string[] area = data[index++].Split(',');
            AreaMin = int.Parse(area[0]);
            AreaMax = int.Parse(area[1]);
            Text = data[index++];
            FontSize = int.Parse(data[index++]);
            string topColor = data[index++];
            // A triple like 255,128,0 becomes 1, about 0.502, and 0. Fewer than three numbers
            // leave the remaining channels at 0; more than three overrun the array and throw.
            float[] color = new float[3];
            var str = topColor.Split(',');
            for (int i = 0; i < str.Length; i++)
            {
                color[i] = float.Parse(str[i])/ 255;
            }
            // The three-argument Color constructor sets alpha to 1.
            TopColor = new Color(color[0],color[1],color[2]);
            string bottomColor =data[index++];
            float[] color1 = new float[3];
            var str1 = bottomColor.Split(',');
            for (int i = 0; i < str1.Length; i++)
            {
                color1[i] = float.Parse(str1[i])/ 255;
            }
            // Uses the same 0–255 conversion as the top colour, with the same three-number limit.
            BottomColor = new Color(color1[0],color1[1],color1[2]);
        }
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRFeedback>();
        }
    }
}
