/*
 * Holds one atlas entry's layout, filled by init from a hashtable of plist values, where
 * rectangles and vectors arrive as brace-wrapped strings and flags as booleans. Missing keys keep
 * their defaults.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class TextureMapItem
{
	public string picName;
	
	public Rect spriteColorRect;
	public Vector2 spriteOffset = Vector2.zero;
	public Vector2 spriteSize = Vector2.zero;
	public Vector2 spriteSourceSize = Vector2.zero;
	
	public bool spriteTrimmed;
	
	public Rect textureRect;
	public bool textureRotated = false;
	
	public TextureMapItem()
	{
	}
	
	public void init(string picName, Hashtable hash) 
	{
		this.picName = picName;
		// A null hashtable leaves every field except picName at its default.
		if (hash != null) 
		{
			spriteColorRect = getRect(hash["spriteColorRect"]);
			spriteOffset = getVector2(hash["spriteOffset"]);
			spriteSize  = getVector2(hash["spriteSize"]);
			spriteSourceSize  = getVector2(hash["spriteSourceSize"]);
			spriteTrimmed = getBool(hash["spriteTrimmed"]);
			textureRect  = getRect(hash["textureRect"]);
			textureRotated = getBool(hash["textureRotated"]);
		}
	}
	
	bool getBool(object val) 
	{
		bool answer = false;
		
		if (val != null) 
		{
			// Casts directly, so a value that is not a boolean throws InvalidCastException.
			answer = (bool)val;
		}
		return answer;
	}
	
	Rect getRect(object val)
	{
		Rect answer = new Rect();
		
		if (val != null) 
		{
			// Braces become spaces and the string is split on commas, so "{{2,4},{30,40}}" gives x
			// 2, y 4, width 30 and height 40; float.Parse skips the spaces and reads a point as the
			// decimal separator whatever the culture.
			string str = (string)val;
			str = str.Replace('{',' ');
			str = str.Replace('}',' ');
			string [] strs = str.Split(',');
			answer = new Rect(
				float.Parse(strs[0], CultureInfo.InvariantCulture), 
				float.Parse(strs[1], CultureInfo.InvariantCulture), 
				float.Parse(strs[2], CultureInfo.InvariantCulture), 
				float.Parse(strs[3], CultureInfo.InvariantCulture));
		}
		
		return answer;
	}
	
	
	Vector2 getVector2(object val)
	{
		Vector2 answer = Vector2.zero;
		
		if (val != null) 
		{
			// Parses two numbers the same way, as in "{12,-3}".
			string str = (string)val;
			str = str.Replace('{',' ');
			str = str.Replace('}',' ');
			string [] strs = str.Split(',');
			answer = new Vector2(
				float.Parse(strs[0], CultureInfo.InvariantCulture), 
				float.Parse(strs[1], CultureInfo.InvariantCulture));
		}
		
		return answer;
	}
	
	public override string ToString() 
	{
		string str = "TextureMapItem[ picture="+picName;
		str+=", spriteColorRect="+spriteColorRect.ToString();
		str+=", spriteOffset="+spriteOffset.ToString();
		str+=", spriteSize="+spriteSize.ToString();
		str+=", spriteSourceSize="+spriteSourceSize.ToString();
		str+=", spriteTrimmed="+spriteTrimmed.ToString();
		str+=", textureRect="+textureRect.ToString();
		str+=", textureRotated="+textureRotated.ToString();
		str+="]";
		return str;
	}
}
