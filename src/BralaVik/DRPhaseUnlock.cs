/*
 * Parses a phase unlock row: id, name, required stars, gold and RMB prices, an optional two-number
 * reward, and three background colours. Each colour is written as 0–255 RGB with an optional alpha
 * and converted by StringToColor after the other columns, all read in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GameFramework.DataTable;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    public class DRPhaseUnlock : IDataRow
    {
        /// <summary>
        /// 获取等级编号。
        /// </summary>
        public int Id
        {
            get;
            protected set;
        }
        
        public string Name
        {
            get;
            protected set; 
        }
        
        /// <summary>
        /// 需要的星数
        /// </summary>
        public int Stars
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 金币解锁价格
        /// </summary>
        public float Price
        {
            get;
            protected set; 
        }
        
        /// <summary>
        /// RMB解锁价格
        /// </summary>
        public float RmbPrice
        {
            get;
            protected set; 
        }
        
        /// <summary>
        /// 评价奖励的类型、数量
        /// </summary>
        public int[] Reward
        {
            get;
            protected set; 
        }
        
        public Color BackTopColor
        {
            get;
            protected set; 
        }
        
        public Color BackBottomColor
        {
            get;
            protected set; 
        }
        
        public Color BackMainShapeColor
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
            Name = data[index++];
            Stars = int.Parse(data[index++]);
            Price = float.Parse(data[index++], CultureInfo.InvariantCulture);
            RmbPrice = float.Parse(data[index++], CultureInfo.InvariantCulture);
            var reward = data[index++];
            // An empty reward column leaves Reward null. Otherwise only the first two numbers are
            // kept: 2,50 gives {2, 50}, extra numbers are ignored, and a single number throws on
            // rewards[1].
            if (!string.IsNullOrEmpty(reward))
            {
                var rewards = reward.Split(',');
                Reward = new []{int.Parse(rewards[0]), int.Parse(rewards[1])};
            }
            BackTopColor = StringToColor(data[index++]);
            BackBottomColor = StringToColor(data[index++]);
            BackMainShapeColor = StringToColor(data[index++]);
        }

        private Color StringToColor(string str)
        {
            var colorStr = str.Split(',');
            int r = int.Parse(colorStr[0]);
            int g = int.Parse(colorStr[1]);
            int b = int.Parse(colorStr[2]);
            // Alpha defaults to 255 when only three numbers are given. So 255,128,0 gives (1,
            // about 0.502, 0, 1), and 0,0,0,128 gives black at about 0.502 opacity.
            int a = colorStr.Length > 3 ? int.Parse(colorStr[3]) : 255;
            // Casting to float before dividing avoids integer division, which would turn every
            // channel below 255 into 0.
            return new Color((float)r / 255, (float)g / 255, (float)b / 255, (float)a/255);
        }
        
        

        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRPhaseUnlock>();
        }
    }
}
