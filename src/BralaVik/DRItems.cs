/*
 * Parses a row of the item table: drop and weight settings, duration and timing mode, lock state,
 * animations and icons, purchase data, an ad-unlock count, and an optional key/value parameter
 * list. Fields are read in a fixed column order after the skipped column 0. The parameter list
 * sits in the middle of the row, so the columns after it are read whether or not parameters exist.
 * The Get*Param helpers parse values from that dictionary on each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GameFramework;
using GameFramework.DataTable;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 道具信息
    /// </summary>
    public class DRItems : IDataRow
    {
        /// <summary>
        /// 获取道具编号。
        /// </summary>
        public int Id
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 道具名
        /// </summary>
        public string Name
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 道具是否固定随机出现
        /// </summary>
        public int IsFixed
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 道具是否可额外掉落
        /// </summary>
        public int IsDrop
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 道具随机出现权重
        /// </summary>
        public int Weight
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 道具生效时长
        /// </summary>
        public int Time
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 时间类型
        /// --0，远大于关卡时长--1，关卡时长--2，等比例--3，反比例
        /// </summary>
        public int TimeType
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 是否上锁：0，解锁；1，初始时已解锁，但用完之后上锁
        /// </summary>
        public int Unlock
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 玩家身上的动画
        /// APPEAR//HUDUN//RUSH
        /// </summary>
        public string Animation
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 状态图标
        /// </summary>
        public string StateIcon
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 选中道具后，判断立即生效的数值
        /// </summary>
        public int BuyNum
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 游戏中 参数
        /// </summary>
        public Dictionary<string,string> Params
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 购买价格
        /// </summary>
        public int Price
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 道具解释
        /// </summary>
        public string Explain
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 道具位于主场景中下底图片
        /// </summary>
        public string IconInBottom
        {
            get;
            // This setter is public, unlike most fields here, so code outside the parser can
            // replace the icon name after loading.
            set;
        }
        
        /// <summary>
        /// 道具出现在购买框中的图片
        /// </summary>
        public string IconInBuy
        {
            get;
            set;
        }
        
        /// <summary>
        /// 道具特殊效果播放的动画
        /// </summary>
        public string EffectAnimation
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 通过看广告解锁需要观看次数
        /// </summary>
        public int VideoNum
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
            // IsFixed, IsDrop, TimeType and Unlock stay raw integers. Callers compare against the
            // numeric codes themselves rather than receiving bools.
            IsFixed = int.Parse(data[index++]);
            IsDrop = int.Parse(data[index++]);
            Weight = int.Parse(data[index++]);
            Time = int.Parse(data[index++]);
            TimeType = int.Parse(data[index++]);
            Unlock = int.Parse(data[index++]);
            Animation = data[index++];
            StateIcon = data[index++];
            string paramStr = data[index++];
            // Unlike the blade and obstacle parsers, this one does not return on 0, because the
            // columns after the parameter list still have to be read. A 0 leaves Params null.
            if (paramStr != "0")
            {
                Params = new Dictionary<string, string>();
                var temp =paramStr.Split(';');
                foreach (var par in temp)
                {
                    var t = par.Split(',');
                    // Pairs are key,value separated by semicolons. A duplicate key or a pair
                    // without a comma throws and aborts the rest of the row.
                    Params.Add(t[0],t[1]);
                }
            }
            // BuyNum must be an integer column, even though it directly follows the free-form
            // parameter list.
            BuyNum = int.Parse(data[index++]);
            Price = int.Parse(data[index++]);
            Explain = data[index++];
            IconInBottom = data[index++];
            IconInBuy = data[index++];
            EffectAnimation = data[index++];
            // VideoNum is the last column. A row with fewer columns throws
            // IndexOutOfRangeException here or earlier.
            VideoNum = int.Parse(data[index++]);
        }

        public string GetStringParam(string key)
        {
            // Throws KeyNotFoundException for a missing key, and NullReferenceException on rows
            // whose parameter column was 0.
            return Params[key];
        }

        public int GetIntParam(string key)
        {
            return int.Parse(Params[key]);
        }

        public float GetFloatParam(string key)
        {
            return float.Parse(Params[key], CultureInfo.InvariantCulture);
        }

        public double GetDoubleParam(string key)
        {
            return double.Parse(Params[key], CultureInfo.InvariantCulture);
        }

        public bool GetBoolParam(string key)
        {
            // Needs True or False text; a 1 or 0 throws FormatException.
            return bool.Parse(Params[key]);
        }

        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRItems>();
        }
    }
}
