/*
 * Holds tutorial operation name constants and a tutorial step record whose string parameters are
 * read through typed getters. Each getter indexes the dictionary directly and parses the stored
 * text, so a missing key or malformed value throws instead of yielding a default.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
public static class TutorialOperation
{
    /// <summary>
    /// These are static readonly fields rather than const, and their values mix camelCase and
    /// all-lowercase spellings.
    /// </summary>
    public static readonly string NORMAL = "normal";
    public static readonly string CLICK = "click";
    public static readonly string SLASH = "slash";
    public static readonly string HIDEMASK = "hideMask";
    public static readonly string USEITEM = "useItem";
    public static readonly string CLICKITEM = "clickItem";
    public static readonly string ITEMINVALID = "itemInvalid";
    public static readonly string CLOSEBUYITEM = "closebuyitem";
    public static readonly string CLICKFULLMASK = "clickfullmask";
    public static readonly string CLICKDROPITEM = "clickdropitem";
    public static readonly string LEVELCOMPLETE = "levelcomplete";

    public static readonly string GAMESTATE = "gameState";
    public static readonly string INPUTSTATE = "inputState";
    public static readonly string DELAYTIME = "delaytime";
    public static readonly string CREATEITEM = "createItem";
    public static readonly string SHOWITEM = "showItem";
    public static readonly string DARTREMOVEMOVE = "dartRemoveMove";
}

public struct TutorialInfo
{
    /// <summary>
    /// The dictionary is kept by reference, so every copy of this struct shares the same
    /// parameters.
    /// </summary>
    public TutorialInfo(TutorialType type, Dictionary<string, string> param)
    {
        this.type = type;
        this.param = param;
    }

    public TutorialType type;
    public Dictionary<string, string> param;

    public bool HasParam(string key)
    {
        // A default-constructed struct has a null param, so this method and every getter throw
        // NullReferenceException.
        return param.ContainsKey(key);
    }

    public string GetStringParam(string key)
    {
        return param[key];
    }

    public int GetIntParam(string key)
    {
        // int.Parse uses the current culture, unlike the float and double getters.
        return int.Parse(param[key]);
    }

    public float GetFloatParam(string key)
    {
        // InvariantCulture makes "1.5" parse as one and a half even under a locale that uses a
        // comma as the decimal separator.
        return float.Parse(param[key], CultureInfo.InvariantCulture);
    }

    public double GetDoubleParam(string key)
    {
        return double.Parse(param[key], CultureInfo.InvariantCulture);
    }

    public bool GetBoolParam(string key)
    {
        // bool.Parse accepts "true" or "false" in any letter case and throws FormatException for
        // other text such as "1".
        return bool.Parse(param[key]);
    }
}
