/*
 * Parses an obstacle row: an id, three integer flags kept as ints, an anchor string, and an
 * optional key/value parameter list. It also offers typed parameter getters that parse on each
 * call. Columns follow the skipped column 0 in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GameFramework.DataTable;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 阻挡物
    /// </summary>
    public class DRObstacle : IDataRow
    {
        /// <summary>
        /// 获取阻挡物编号。
        /// </summary>
        public int Id
        {
            get;
            protected set;
        }
        /// <summary>
        /// 可被划
        /// </summary>
        public int CanSlash
        {
            get;
            protected set;
        }

        /// <summary>
        /// 具有伤害
        /// </summary>
        public int CanHurt
        {
            get;
            protected set;
        }

        /// <summary>
        /// 是否有附加物件
        /// </summary>
        public int HasAnchor
        {
            get;
            protected set;
        }   
        public string Anchor
        {
            get;
            protected set;
        }

        public Dictionary<string, string> Params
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
            CanSlash = int.Parse(data[index++]);
            CanHurt = int.Parse(data[index++]);
            HasAnchor = int.Parse(data[index++]);
            // Anchor is read even when HasAnchor is 0; no link between the two is checked here.
            Anchor = data[index++];
            string paramStr = data[index++];
            // The early return works because the parameter list is the last column. A 0 leaves
            // Params null, so the getters then throw.
            if (paramStr == "0") return;
            Params = new Dictionary<string, string>();
            var temp = paramStr.Split(';');
            foreach (var par in temp)
            {
                var t = par.Split(',');
                // Pairs are semicolon-separated key,value entries. A repeated key throws from
                // Dictionary.Add.
                Params.Add(t[0], t[1]);
            }
        }

        public string GetStringParam(string key)
        {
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
            new System.Collections.Generic.Dictionary<int, DRDarts>();
        }
    }
}
