/*
 * Shared static game state (current GAME, result page, root, level, language) plus helpers:
 * StartLevel stores n in levelPrevious and loads scene n through Application.LoadLevel, and
 * getLocalSuffix gives "-ru" only for Russian.
 */
using UnityEngine;

public class PUBLIC : ObjBase
{
	public static bool gameOn = false;
	
	public static GAME game;
	
	public static GameObject ROOT;
	
	public static PageResult pageResult;
	
	public static int level = 0;
	public static int levelPrevious = 0;
	
	public static string language = "ENGLISH";
	
	public static string version = "VESRION_LITE";
	
	public static bool arrowLeftTouched = false;
	public static bool arrowRightTouched = false;
	
	public static void StartLevel(int n)
	{
		levelPrevious = n;
		
		Application.LoadLevel(n);
	}
	
	public static string getSuffix(int n)
	{
		return n.ToString();
	}
	
	public static string getLocalSuffix()
	{
		if(language == "RUSSIAN")
			return "-ru";
		
		return "";
	}
	
	/// <summary>
	/// Zero when the object has no SpriteTextureMap2D; otherwise its size times the local scale, so
	/// 64x32 at scale (2,1) gives 128x32.
	/// </summary>
	public static Vector2 getSpriteSize(GameObject obj)
	{
		Vector2 size = Vector2.zero;
		
		SpriteTextureMap2D spr = obj.GetComponent<SpriteTextureMap2D>();
		
		if(spr != null)
			size = Vector2.Scale(spr.getSize(), obj.transform.localScale);
		
		return size;
	}
}
