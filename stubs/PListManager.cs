// Replaces the outside PListManager plug-in: reads a plist from Resources and hands the parsing to plist-cil.
using System.Collections;
using System.Text;
using Claunia.PropertyList;
using UnityEngine;

public class PListManager
{
	// The plist's root dictionary as Hashtable, ArrayList, string, bool, int and double; without the file
	// the table stays null.
	public static void ParsePListFile(string name, ref Hashtable table)
	{
		TextAsset asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		if (asset != null)
			table = Turn(PropertyListParser.Parse(Encoding.UTF8.GetBytes(asset.text))) as Hashtable;
	}

	static object Turn(NSObject value)
	{
		if (value is NSDictionary dict)
		{
			Hashtable table = new Hashtable();
			foreach (var pair in dict)
				table[pair.Key] = Turn(pair.Value);
			return table;
		}
		if (value is NSArray array)
		{
			ArrayList list = new ArrayList();
			foreach (NSObject item in array)
				list.Add(Turn(item));
			return list;
		}
		if (value is NSNumber number)
		{
			if (number.isBoolean())
				return number.ToBool();
			if (number.isInteger())
				return number.ToInt();
			return number.ToDouble();
		}
		return value.ToString();
	}
}
