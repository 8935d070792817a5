/*
 * Loads a key/value parameter table into one static dictionary shared by all rows, and reads typed
 * values from it by key. Each parsed row adds its own pair, so the table must be parsed before any
 * getter is used. The per-row Id is the only instance data.
 */
using GameFramework;
using GameFramework.DataTable;
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 保存游戏参数
    /// </summary>
    public class DRParam : IDataRow
    { 
        /// <summary>
        /// 获取编号。
        /// </summary>
        public int Id
        {
            get;
            protected set;
        }

        /// <summary>
        /// Static and never cleared in this class. Parsing the table a second time hits duplicate
        /// keys in Params.Add and throws.
        /// </summary>
        public static readonly Dictionary<string, string> Params = new Dictionary<string, string>();

        public static int GetIntParam(string key)
        {
            string val = null;
            Params.TryGetValue(key, out val);
            // A missing key leaves val null, and Int32.Parse then throws ArgumentNullException
            // rather than returning a default.
            return Int32.Parse(val);
        }

        public static float GetFloatParam(string key)
        {
            string val = null;
            Params.TryGetValue(key, out val);
            return float.Parse(val, CultureInfo.InvariantCulture);
        }

        public static bool ContainsVal(string key, string val)
        {
            string tempVal = null;
            Params.TryGetValue(key, out tempVal);
            // Matching is exact against a comma list. With the value 1,5,9, a check for "5" is
            // true but " 5" is false. A missing key leaves tempVal null, and Split throws.
            string[] strings = tempVal.Split(',');
            for (int i = 0; i < strings.Length; i++)
            {
                if (strings[i] == val)
                    return true;
            }
            return false;
        }
        
        public void ParseDataRow(string dataRowText)
        {
            string[] data = dataRowText.SplitDataRow();
            int index = 0;
            index++; //lineNum
            Id = int.Parse(data[index++]);
            string key = data[index++];
            string param = data[index++];
            Params.Add(key, param);
        }

        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRParam>();
        }
    }
}
