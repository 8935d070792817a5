/*
 * Parses a level row (id, phase, target name id, percent, star thresholds, icon, rewards, extra
 * reward) and turns a score into a 0–3 star count using the thresholds. StarPoint and Reward are
 * comma lists of any length, but calcStarCount reads up to three thresholds.
 */
using System;
using System.Collections.Generic;
using GameFramework.DataTable;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    public class DRLevels : IDataRow
    {
        /// <summary>
        /// 获取等级编号。
        /// </summary>
        public int Id
        {
            get;
            protected set;
        }

        /// <summary>
        /// 数据阶段
        /// </summary>
        public int Phase
        {
            get;
            protected set;
        }
        /// <summary>
        /// 名称 == 目标名称
        /// </summary>
        public int Name
        {
            get;
            protected set;
        }
        /// <summary>
        /// 目标显示描述中的进度百分比
        /// </summary>
        public int Percent
        {
            get;
            protected set;
        }
        /// <summary>
        /// wps分数条件
        /// </summary>
        public int[] StarPoint;

        /// <summary>
        /// 图标
        /// </summary>
        public string icon
        {
            get;
            protected set;
        }

        /// <summary>
        /// 奖励 在关卡通过的时候获得
        /// 300,200
        /// </summary>
        public int[] Reward;

        /// <summary>
        /// 多划几刀时额外奖励的金币
        /// </summary>
        public int ExtraReward;

        public void ParseDataRow(string dataRowText)
        {
            string[] data = dataRowText.SplitDataRow();
            int index = 0;
            index++; //lineNum
            Id = int.Parse(data[index++]);
            Phase = int.Parse(data[index++]);
            Name = int.Parse(data[index++]);
            Percent = int.Parse(data[index++]);
            // Example: 100,200,300 yields StarPoint {100, 200, 300}.
            string[] scoreNums = data[index++].Split(',');
            StarPoint = new int[scoreNums.Length];
            for (int i = 0; i < scoreNums.Length; i++)
            {
                StarPoint[i] = Int32.Parse(scoreNums[i]);
            }
            icon = data[index++];
            // Example: 300,200 becomes Reward {300, 200}. The array length follows the data.
            string[] rewards = data[index++].Split(',');
            Reward = new int[rewards.Length];
            for (int i = 0; i < rewards.Length; i++)
            {
                Reward[i] = Int32.Parse(rewards[i]);
            }
            ExtraReward = int.Parse(data[index++]);
        }
        /// <summary>
        /// 计算星星
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        public int calcStarCount(int score)
        {
            // With StarPoint {100, 200, 300}: 100 gives 0 stars, 150 gives 1, 200 and 299 give 2,
            // and 300 or more gives 3. The first threshold must be exceeded, while the other two
            // only need to be reached. Fewer than three thresholds throw once a score passes the
            // ones present.
            if (score <= StarPoint[0])
            {
                return 0;
            }
            else if (score > StarPoint[0] && score < StarPoint[1])
            {
                return 1;
            }
            else if (score >= StarPoint[1] && score < StarPoint[2])
            {
                return 2;
            }
            else
                return 3;
        }

        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRLevels>();
        }
    }
}
