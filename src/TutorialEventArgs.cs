/*
 * Event naming a tutorial operation, plus optional string parameters, with typed getters that
 * parse the stored text on every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GameFramework.Event;

public class TutorialEventArgs : GameEventArgs
{
    String operat;
    private Dictionary<string, string> param;
    
    public TutorialEventArgs(String operat, Dictionary<string, string> param=null)
    {
        this.param=param;
        this.operat = operat;
    }

    /// <summary>
    /// Returns false when no map was passed, so call this before any Get method.
    /// </summary>
    public bool HasParam(string key)
    {
        if (param == null)
        {
            return false;
        }
        return param.ContainsKey(key);
    }
    
    public string GetStringParam(string key)
    {
        
        // Indexes the map directly, so a missing key throws KeyNotFoundException and a null map
        // throws NullReferenceException.
        return param[key];
    }
    
    
    public int GetIntParam(string key)
    {
        
        // Throws FormatException on text such as "abc"; "42" yields 42.
        return int.Parse(param[key]);
    }
    
    public float GetFloatParam(string key)
    {
        return float.Parse(param[key], CultureInfo.InvariantCulture);
    }

    public double GetDoubleParam(string key)
    {
        return double.Parse(param[key], CultureInfo.InvariantCulture);
    }
    public bool GetBoolParam(string key)
    {
        return bool.Parse(param[key]);
    }

    public Dictionary<string, string> Params
    {
        get { return param; }
    }
    
    public String Operation
    {
    	get
    	{
    		return operat;
    	}
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId;}
    } 
    public static readonly int EventId = typeof(TutorialEventArgs).GetHashCode();
}
