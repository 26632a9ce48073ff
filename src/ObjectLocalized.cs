/*
 * Rebuilds the attached SpriteTextureMap2D picture name with the current language suffix whenever
 * PUBLIC.language changes, checking only while the renderer is enabled.
 */
using UnityEngine;

public class ObjectLocalized : ObjBase {

	private string language=string.Empty;
	private string picture;
	
	// Use this for initialization
	void Start () {
		
		language=PUBLIC.language;
		updateSprite();
	}
	
	// Update is called once per frame
	void Update () {
		if(language!=PUBLIC.language)
		if(renderer!=null)
		if(renderer.enabled)
		{
			language=PUBLIC.language;
			updateSprite();
		}
	}
	private void updateSprite()
	{
		SpriteTextureMap2D spr=gameObject.GetComponent<SpriteTextureMap2D>();
		if(spr!=null)
		{
			if(picture==null)
			{
				// Taken once from the unsuffixed name, so every later swap rebuilds from the same
				// base.
				picture=spr.getPictureName().Split('.')[0];
			}
			spr.setPictureName(picture + PUBLIC.getLocalSuffix() + ".png");
		}
	}
}
