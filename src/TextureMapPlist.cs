/*
 * Loads a plist file into a Hashtable through PListManager and turns the entries under its
 * "frames" key into TextureMapItem objects. init must run first; it stores the file name and
 * parses only while no table is held. getItemList builds each item through getItem, and
 * searchHashTable scans scene objects carrying a SpriteTextureMap2D for another instance that
 * already holds a table for the same file name.
 */
using UnityEngine;
using System.Collections;

public class TextureMapPlist
{
	//---------- members
	private string plistFileName;
	private Hashtable hashTable;


	//---------- public methods
	public TextureMapPlist ()
	{
	}
	private void Awake()
	{
	}
	public void init (string plistFileName)
	{
		if (plistFileName != null)
		{
			this.plistFileName = plistFileName;
			load (plistFileName);
		}
		else
		{
			Debug.Log ("------ TextureMapPlist: flistFileName == NULL");
		}
	}
	//---

	private void load (string filename)
	{
		// Parsing is skipped once a table exists, so a second init with another name changes
		// plistFileName but not the loaded data.
		if (hashTable == null)
		{
			PListManager.ParsePListFile (filename, ref hashTable);
		}
	}
	private Hashtable searchHashTable ()
	{
		Hashtable hashTable = null;

		GameObject[] gameObjects = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[] ;	// all GameObject

		foreach (GameObject g in gameObjects) {

			SpriteTextureMap2D sp = g.GetComponent<SpriteTextureMap2D>();
			if (sp != null)
			{
				Debug.Log ("~~~" + sp.name);

				TextureMapPlist texMap = sp.getTexMap ();
				if (texMap != null)
				{
					Debug.Log ("~~~~~~" + texMap.getPlistFileName () + " : " + texMap.getHashTable ());
					if (texMap.getPlistFileName () == plistFileName && texMap.getHashTable () != null)
					{
						hashTable = texMap.getHashTable ();
					}
				}
			}

		}

		if (hashTable != null)
		{
			Debug.Log ("~~~~~~~~~ found: " + this.hashTable ["pageG-m0.png"]);
		}
		else
		{
			Debug.LogWarning ("~~~~~~~ not found");
		}

		return hashTable;
	}

	//------------ public methods

	public Hashtable getHashTable ()
	{
		return hashTable;
	}
	public string getPlistFileName()
	{
		return plistFileName;
	}
	public TextureMapItem[] getItemList ()
	{
		ArrayList arrayList = new ArrayList();
		TextureMapItem[] textureMapItemList = null;

		if (hashTable == null)
		{
			Debug.Log ("--------- TextureMapPlist: getItemList: hashTable == null");
		}
		else
		{
			Hashtable frameList = hashTable ["frames"] as Hashtable;
			if (frameList == null)
			{
				Debug.Log ("--------- TextureMapPlist: getItemList: hash == null");
			}
			else
			{
				// Item order follows Hashtable key order, not file order; a frame whose value is
				// not a Hashtable adds a null entry, because getItem returns null for it.
				foreach (object key in frameList.Keys)
				{
					arrayList.Add(getItem(key.ToString()));
				}
			}
		}


		// Returns null rather than an empty array when the table, its frames entry or its keys are
		// missing.
		if (arrayList.Count > 0)
		{
			textureMapItemList = new TextureMapItem[arrayList.Count];
			for (int ii = 0; ii < arrayList.Count; ii++)
			{
				textureMapItemList[ii] = arrayList[ii] as TextureMapItem;
			}
		}


		return textureMapItemList;
	}
	public TextureMapItem getItem (string itemName)
	{
		TextureMapItem item = null;

		if (hashTable == null)
		{
			Debug.Log ("--------- TextureMapPlist: getItem: hashTable == null");
		}
		if (hashTable != null && itemName != null)
		{
			Hashtable frameList = hashTable ["frames"] as Hashtable;
			Hashtable itemHashTable = frameList [itemName] as Hashtable;
			if (itemHashTable != null)
			{
				item = new TextureMapItem ();
				item.init (itemName, itemHashTable);
			}
		}

		return item;
	}
}
