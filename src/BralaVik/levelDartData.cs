/*
 * One dart of the blade table (DRDarts row) with its spawn position, as Logic.Sharpes builds it.
 * The Get*Param helpers read the parameter dictionary the same way DRDarts does.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BralaVik
{
    public class levelDartData
    {
        public int Id { get; private set; }
        public int DartType { get; private set; }
        public string DartIcon { get; private set; }
        public float DartRadius { get; private set; }
        public float DartSpeed { get; private set; }
        public Vector2 DartPosition { get; private set; }
        public bool CanSlash { get; private set; }
        public bool IgnoreObstacle { get; private set; }
        public Dictionary<string, string> Params { get; private set; }

        public levelDartData(int id, int type, string image, float radius, float speed, Vector2 pos, bool canSlash, bool ignoreObstacle, Dictionary<string, string> param)
        {
            Id = id;
            DartType = type;
            DartIcon = image;
            DartRadius = radius;
            DartSpeed = speed;
            DartPosition = pos;
            CanSlash = canSlash;
            IgnoreObstacle = ignoreObstacle;
            Params = param;
        }

        public int GetIntParam(string key)
        {
            return int.Parse(Params[key]);
        }

        public float GetFloatParam(string key)
        {
            return float.Parse(Params[key], CultureInfo.InvariantCulture);
        }
    }
}
