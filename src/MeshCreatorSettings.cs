/*
 * Holds six mesh shape values in which -1 means unset, and converts them to and from a short XML
 * form. The XML constructor reads child elements by two-letter tags, and GetXMLString writes only
 * the set values back under the same tags. Merge fills the unset values from another settings
 * object, either in place or into a copy.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class MeshCreatorSettings 
{
	public float baseHeight;
	public float bevelHeight;
	public float bevelInset;
	public float cornerBevel;
	public float upperHeight;
	public float upperInset;
	
	public MeshCreatorSettings
        ()
	{
		upperHeight = upperInset = bevelHeight = bevelInset = baseHeight = cornerBevel = -1;
	}

	public MeshCreatorSettings(MeshCreatorSettings settings)
	{
		upperHeight = upperInset = bevelHeight = bevelInset =  baseHeight = cornerBevel = -1;

		upperHeight = settings.upperHeight;
		upperInset = settings.upperInset;
		bevelHeight = settings.bevelHeight;
		bevelInset = settings.bevelInset;
		baseHeight = settings.baseHeight;
		cornerBevel = settings.cornerBevel;
	}

	/// <summary>
	/// Reads each child node's tag (uh, ui, bh, bi, bs, cb) into the matching value. Unknown tags
	/// are skipped and missing ones stay -1. float.Parse uses the current culture and throws on
	/// text it cannot read.
	/// </summary>
	public MeshCreatorSettings(XmlNodeList xmlNodes)
	{
		upperHeight = upperInset = bevelHeight = bevelInset =  baseHeight = cornerBevel = -1;

		foreach(XmlNode n in xmlNodes)	
		{
			switch(n.Name)
			{
				case "uh":	upperHeight = float.Parse(n.InnerText); break;
				case "ui":		upperInset = float.Parse(n.InnerText); break;
				case "bh":	bevelHeight = float.Parse(n.InnerText); break;
				case "bi":		bevelInset = float.Parse(n.InnerText); break;
				case "bs":		baseHeight = float.Parse(n.InnerText); break;
				case "cb":	cornerBevel = float.Parse(n.InnerText); break;
			}
		}
	}

	public MeshCreatorSettings(
		float anUpperHeight, 
		float anUpperInset, 
		float aBevelHeight, 
		float aBevelInset, 
		float aBaseHeight, 
		float aCornerBevel)
	{
		upperHeight = upperInset = bevelHeight = bevelInset =  baseHeight = cornerBevel = -1;

		upperHeight = anUpperHeight;
		upperInset = anUpperInset;
		bevelHeight = aBevelHeight;
		bevelInset = aBevelInset;
		baseHeight = aBaseHeight;
		cornerBevel = aCornerBevel;
	}

	public MeshCreatorSettings Clone()
	{
		MeshCreatorSettings sett = new MeshCreatorSettings();

		sett.upperHeight = upperHeight;
		sett.upperInset = upperInset;
		sett.bevelHeight = bevelHeight;
		sett.bevelInset = bevelInset;
		sett.baseHeight = baseHeight;
		sett.cornerBevel = cornerBevel;

		return sett;
	}

	/// <summary>
	/// Returns an empty string when all six values are -1. Otherwise each set value goes in its own
	/// tag inside a mesh element, in the order shown. Example: with only bevelHeight set to 0.5,
	/// the output is a mesh element holding a single bh element with 0.5.
	/// </summary>
	public string GetXMLString()
	{
		if(upperHeight == -1 && upperInset == -1 && bevelHeight == -1 && bevelInset == -1 && baseHeight == -1 && cornerBevel == -1)
		{
			return string.Empty;
		}

		string s = "<mesh>";

		if(upperHeight != -1) 
		{ 
			s += "<uh>" +
				upperHeight + 
				"</uh>";
		}
		if(upperInset != -1) 
		{ 
			s += "<ui>" +
				upperInset + 
				"</ui>";
		}

		if(bevelHeight != -1) 
		{ 
			s += "<bh>" +
				bevelHeight + 
				"</bh>";
		}

		if(bevelInset != -1) 
		{ 
			s += "<bi>" +
				bevelInset + 
				"</bi>";
		}

		if(baseHeight != -1) 
		{ 
			s += "<bs>" +
				baseHeight + 
				"</bs>";
		}

		if(cornerBevel != -1) 
		{ 
			s += "<cb>" +
				cornerBevel + 
				"</cb>";
		}

		return s + "</mesh>";
	}

	/// <summary>
	/// Copies a value from source only where this one is -1, so set values, zero included, are
	/// kept.
	/// </summary>
	public void Merge(MeshCreatorSettings source)
	{

		if(bevelHeight == -1) { bevelHeight = source.bevelHeight; }
		if(bevelInset == -1) { bevelInset = source.bevelInset; }
		if(upperHeight == -1) { upperHeight = source.upperHeight; }
		if(upperInset == -1) { upperInset = source.upperInset; }
		if(baseHeight == -1) { baseHeight = source.baseHeight; }
		if(cornerBevel == -1) { cornerBevel = source.cornerBevel; }
	}
	
	/// <summary>
	/// Does the same fill as the instance Merge, but into a new copy, leaving target unchanged.
	/// </summary>
	public static MeshCreatorSettings Merge(MeshCreatorSettings target, MeshCreatorSettings source)
	{
		var x = new MeshCreatorSettings(target);
		
		if(x.bevelHeight == -1) { x.bevelHeight = source.bevelHeight; }
		if(x.bevelInset == -1) { x.bevelInset = source.bevelInset; }
		if(x.upperHeight == -1) { x.upperHeight = source.upperHeight; }
		if(x.upperInset == -1) { x.upperInset = source.upperInset; }
		if(x.baseHeight == -1) { x.baseHeight = source.baseHeight; }
		if(x.cornerBevel == -1) { x.cornerBevel = source.cornerBevel; }

		return x;
	}

	public override string ToString ()
	{
		return 	"upperHeight: " + upperHeight + " upperInset: " + upperInset +
				" bevelHeight: " + bevelHeight + " bevelInset: " + bevelInset + 
				" baseHeight: " + baseHeight + " cornerBevel: " + cornerBevel;
	}
}
