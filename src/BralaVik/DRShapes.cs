/*
 * Parses a shape row into its id, image resource, dart and route names. It reads four columns
 * after the skipped column 0, converting only the id.
 */
using GameFramework;
using GameFramework.DataTable;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 保存形状的资源、路径
    /// </summary>
    public class DRShapes : IDataRow
    {
        /// <summary>
        /// 图片资源。
        /// </summary> 
        public string Image
        {
            get;
            protected set;
        }

        /// <summary>
        /// 飞刀。
        /// </summary>
        public string Dart
        {
            get;
            protected set;
        }

        /// <summary>
        /// 路径
        /// 都是在speedProfile里的
        /// RouteBig/RouteCross/RouteDiamond/RouteDiamond2/RouteHexagon/RouteHourGlass/RouteLeft/RouteLeft2/RouteLine/RouteLine2/RouteLoad/RouteNormal2/RouteNormal3/RouteRight/RouteSmallDouble/RouteVortex
        /// </summary>
        public string Route
        {
            get;
            protected set;
        }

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
            Id = int.Parse(data[index++]);//id
            Image = data[index++];//img
            Dart = data[index++];//dart
            // Route is kept as plain text; it is not checked against any list of route names here.
            Route = data[index++];//route
        }
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRShapes>();
        }
    }
}
