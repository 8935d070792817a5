/*
 * Builds level and dart data objects from configuration. GetDartDatas parses dart placements from
 * strings and joins them with DRDarts rows. GetDardData builds a single dart at the origin.
 * GetLevelMapData returns a LevelSharpData holding only the level id, with zero, empty strings and
 * null for the rest.
 */
using static BralaVik.Constant;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
namespace BralaVik
{
    public static partial class Logic
    {
        public static class Sharpes
        {
            public static LevelSharpData GetLevelMapData(int levelId)
            {
                return new LevelSharpData(levelId, 0,
                    string.Empty,
                    string.Empty,
                    null);
            }

            public static levelDartData[] GetDartDatas(string[] gears)
            {
                var dataList = new List<levelDartData>();
                for (int i = 0; i < gears.Length; i++)
                {
                    // Each entry has the form "id,x,y", and entries with fewer than three parts
                    // are skipped. Example: "3,1.5,-2" places dart 3 at (1.5, -2).
                    var item = gears[i].Split(new string[] { "," }, System.StringSplitOptions.None);
                    if (item.Length > 2)
                    {
                        // Coordinates use the invariant culture, so a dot decimal parses under any
                        // device locale; the id uses int.Parse, which throws on non-numeric text.
                        var pos = new Vector2(float.Parse(item[1], CultureInfo.InvariantCulture), float.Parse(item[2], CultureInfo.InvariantCulture));
                        var dartId = int.Parse(item[0]);
                        var dataTable = GameEntry.DataTable.GetDataTable<DRDarts>();
                        var drDart = dataTable.GetDataRow(dartId);
                        // Ids without a DRDarts row are dropped, so the result can be shorter than
                        // gears.
                        if (drDart != null)
                        {
                            var data = new levelDartData(drDart.Id, drDart.Type, drDart.Image, drDart.Radius, drDart.Speed, pos,
                                drDart.CanSlash,
                                drDart.IgnoreObstacle,
                                drDart.Params);
                            dataList.Add(data);
                        }
                    }
                }
                return dataList.ToArray();
            }

            public static levelDartData GetDardData(int tableID)
            {
                var dataTable = GameEntry.DataTable.GetDataTable<DRDarts>();
                var drDart = dataTable.GetDataRow(tableID);
                if (drDart != null)
                {
                    return new levelDartData(drDart.Id, drDart.Type, drDart.Image, drDart.Radius, drDart.Speed, Vector2.zero, drDart.CanSlash, drDart.IgnoreObstacle, drDart.Params);
                }
                // Null when no row exists for tableID.
                return null;
            }
        }
    }
}
