/*
 * Keeps static caches and factories for sprite objects: materials are loaded once and atlases
 * parsed once, both kept in static lists until Refresh empties them. createSprite builds a quad
 * with a cached material and a SpriteTextureMap2D, and the number, button and panel builders are
 * layered on top of it.
 */
using UnityEngine;
using System.Collections;

public class ResourceManager : MonoBehaviour 
{
	static ArrayList matList = null;
	static ArrayList atlasList;
	
	public static void Refresh() 
	{
		if (matList != null) 
		{
			matList.Clear();
		}
		matList = null;
		if (atlasList != null) 
		{
			atlasList.Clear();
		}
		atlasList = null;
	}
	
	/// <summary>
	/// Searches linearly by plist name; on a miss a new atlas is initialised and cached, so later
	/// calls with the same name reuse it.
	/// </summary>
	public static TextureMapPlist getAtlas(string atlasName)
	{
		TextureMapPlist atl = null;
		
		if (atlasList != null) 
		{
			for (int i=0; i<atlasList.Count; i++) 
			{
				TextureMapPlist atlObj = atlasList[i] as TextureMapPlist;
				if ((atlObj != null)&& (atlObj.getPlistFileName () == atlasName))
				{
					atl = atlObj;
				}
			}
		}
		
		if (atl == null) 
		{
			atl = new TextureMapPlist();
			atl.init(atlasName);
			if (atlasList == null) 
			{
				atlasList = new ArrayList();
			}
			atlasList.Add(atl);
		}
		return atl;
	}
	
	public static Material getMaterial(string matName) 
	{
		Material mat = null;
		
		if (matList != null) 
		{
			for (int i=0; i<matList.Count; i++) 
			{
				Material _mat = matList[i] as Material;
				// A cached material is reused only when its main texture's name equals matName.
				if ((_mat != null) && (_mat.mainTexture.name == matName))
				{
					mat = _mat;
				}
			}
		}
		
		if (mat == null) 
		{
			string folder = "materials/";
			// A name containing '/' is loaded as a full Resources path; otherwise it is looked up
			// under materials/.
			if (matName.Split('/').Length > 1) 
			{
				folder = string.Empty;
			}
			mat = Resources.Load(folder+matName) as Material;
			if (matList == null) 
			{
				matList = new ArrayList();
			}
			matList.Add(mat);
		}
		
		return mat;
	}
	
	public static GameObject createSprite(string matName, string picName) 
	{
		int rndm = Random.Range(0, 1000);
		GameObject gobj = new GameObject();
		gobj.name = "SPR-"+picName+"-"+rndm;
		
		Material mat = getMaterial(matName);
		// A picture name with no dot gets .png appended, so "num-3" is looked up as "num-3.png",
		// while "a.b" is left as it is.
		string[] strs = picName.Split('.');
		if (strs.Length < 2) 
		{
			picName+=".png";
		}
		
		gobj.AddComponent<MeshRenderer>();
		gobj.AddComponent<MeshFilter>();
		gobj.renderer.sharedMaterial = mat;
		
		gobj.AddComponent<SpriteTextureMap2D>();
		SpriteTextureMap2D sp = gobj.GetComponent<SpriteTextureMap2D>();
		sp.setPictureName(picName);
		
		return gobj;
	}
	
	public static GameObject createNumberSpr(int n)
	{
		return createNumberSprExtra(n, "num-");
	}
	
	public static GameObject createNumberSpriteWhite(int n)
	{	
		return createNumberSprExtra(n, "numWhite-");
	}
	
	public static GameObject createNumberSpriteBrown(int n)
	{	
		return createNumberSprExtra(n, "numBrown-");
	}
	
	/// <summary>
	/// Builds digits from the least significant upward; each earlier digit is moved one digit width
	/// to the right of the new one and parented to it, so the returned object is the leftmost digit
	/// with the rest hanging off it. For n=42, i=0 gives 2 and i=1 gives 4, and the loop stops at
	/// i=2 because 42&lt;100.
	/// </summary>
	protected static GameObject createNumberSprExtra (int n, string prefix) 
	{
		GameObject spr = null;
		Vector3 dir = new Vector3(+1,0,0);
		
		if (n == 0) 
		{
			spr = createSprite("interface", prefix+"0");
		} else 
		{
			for (int i=0; n>=Mathf.Pow(10,i); i++) 
			{
				float pow = Mathf.Pow(10, i+1);
				// Digit i is floor((n mod 10^(i+1)) / 10^i), with the modulo done through floor
				// division: n=42, i=1 gives floor(42/10)=4.
				float dgt = Mathf.Floor((n-Mathf.Floor(n/pow)*pow)/Mathf.Pow(10,i));
				GameObject newSpr = createSprite("interface", prefix+dgt.ToString());
				if (spr != null) 
				{
					spr.transform.position = newSpr.transform.position+dir*PUBLIC.getSpriteSize(newSpr).x;
					spr.transform.parent = newSpr.transform;
				}
				spr = newSpr;
			}
		}
		return spr;
	}

	public static SpriteNumber2D createSpriteNumber2D(int n, string skinPrefix)
	{
		GameObject obj = new GameObject();
		obj.AddComponent<SpriteNumber2D>();
		SpriteNumber2D sn = obj.GetComponent<SpriteNumber2D>();
		sn.setPrefixName(skinPrefix);
		sn.setValue(n);
		
		return sn;
	}
	
	public static GameObject createButton(string matName, string picName, string onTapMessage)
	{
		GameObject gobj = ResourceManager.createSprite(matName, picName);
		if (gobj != null) 
		{
			gobj.AddComponent<BoxCollider>();
			gobj.AddComponent<TouchObject>();
			
			TouchObject tch = gobj.GetComponent<TouchObject>();
			tch.onTapMessage = onTapMessage;
		}
		
		return gobj;
	}
	
	public static GameObject createButtonsPanel(int starsNum, bool isNext)
	{
		GameObject btnsPanel = new GameObject("BUTTONS PANEL");
		btnsPanel.AddComponent<ButtonsPanel>();
		ButtonsPanel bp = btnsPanel.GetComponent<ButtonsPanel>();
		bp.Set(starsNum, isNext);
		
		return btnsPanel;
	}
	
}
