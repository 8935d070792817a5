/*
 * Parses one row of the blade table into typed properties: id, type, image path, collision radius,
 * speed, two 0/1 flags, and an optional key/value parameter list. Column 0 of each split row is
 * skipped and the rest are read in a fixed order, so the table's column order must match. The
 * typed Get*Param helpers read from the parameter dictionary and parse the value on each call.
 */
using GameFramework;
using GameFramework.DataTable;
using System;
using System.Collections.Generic;
using System.Globalization;
using BralaVik;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 存储飞刀数据
    /// </summary>
    public class DRDarts : IDataRow
    {
        /// <summary>
        /// 获取刀型编号。
        /// </summary>
        public int Id
        {
            get;
            protected set;
        }

        /// <summary>
        /// 0 普通刀； 1 彩色刀； 2 爆炸刀
        /// </summary>
        public int Type
        {
            get;
            protected set;
        }

        /// <summary>
        /// 资源路径
        /// </summary>
        public string Image
        {
            get;
            protected set;
        }

        /// <summary>
        /// 碰撞半径
        /// </summary>
        public float Radius
        {
            get;
            protected set;
        }

        /// <summary>
        /// 速度
        /// </summary>
        public float Speed
        {
            get;
            protected set;
        }

        /// <summary>
        /// 能否划开物体
        /// </summary>
        public bool CanSlash
        {
            get;
            protected set;
        }


        /// <summary>
        /// 穿过阻挡物
        /// </summary>
        public bool IgnoreObstacle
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
            Type = int.Parse(data[index++]);
            Image= data[index++];
            Radius = float.Parse(data[index++], CultureInfo.InvariantCulture);
            Speed = float.Parse(data[index++], CultureInfo.InvariantCulture);
            // A flag is true only for the exact value 1; any other integer reads as false.
            CanSlash = int.Parse(data[index++]) == 1;
            IgnoreObstacle = int.Parse(data[index++]) == 1;
            string paramStr = data[index++];
            // A literal 0 means the row has no parameters. Params then stays null, so every
            // Get*Param call on such a row throws.
            if (paramStr == "0") return;
            Params = new Dictionary<string, string>();
            // Parameters are key,value pairs separated by semicolons. For example,
            // speedUp,1.5;count,3 gives two entries. A duplicate key throws from Dictionary.Add,
            // and a pair without a comma throws on t[1].
            var temp = paramStr.Split(';');
            foreach (var par in temp)
            {
                var t = par.Split(',');
                Params.Add(t[0], t[1]);
            }
        }

        public string GetStringParam(string key)
        {
            // A missing key throws KeyNotFoundException. Values are parsed on every call and never
            // cached.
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
            // bool.Parse accepts True or False text, not 1 or 0.
            return bool.Parse(Params[key]);
        }
        /// <summary>
        /// Never called from the shown code. It exists only to reference the type
        /// Dictionary&lt;int, DRDarts&gt;.
        /// </summary>
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRDarts>();
        }
    }
}
