/*
 * Builds a result row from a star sprite and three buttons (more, replay, menu), all parented to
 * this object. Set later changes the star picture and enables or greys out the more button.
 */
using UnityEngine;

public class ButtonsPanel : MonoBehaviour
{
	private SpriteTextureMap2D buttonNext;
	private GameObject buttonReplay;
	private GameObject buttonMenu;
	private SpriteTextureMap2D stars;

	private void Awake()
	{
		stars = ResourceManager.createSprite("interface", "stars-0").GetComponent<SpriteTextureMap2D>();
		
		buttonNext = ResourceManager.createButton("interface", "button-more", "MORE").GetComponent<SpriteTextureMap2D>();
		buttonReplay = ResourceManager.createButton("interface", "button-replay", "REPLAY");
		buttonMenu = ResourceManager.createButton("interface", "button-menu", "MENU");
		
		stars.transform.parent = transform;
		buttonMenu.transform.parent = transform;
		buttonReplay.transform.parent = transform;
		
		
		buttonNext.transform.parent = transform;
		
		
		Vector3 pos = transform.position;
		
		// Offsets from the panel centre: replay sits 270 to the left, menu 150 to the left, more
		// 270 to the right, and the stars at the centre.
		buttonReplay.transform.position = new Vector3(pos.x - (640 - 370), pos.y, 0);
		buttonMenu.transform.position = new Vector3(pos.x - (640 - 490), pos.y, 0);
		buttonNext.transform.position = new Vector3(pos.x + (640 - 370), pos.y, 0);
		
		
		stars.transform.position = pos;
	}
	
	public void Set(int starsNum, bool isNext){
		
		if(!isNext){
			// With no next level, more is drawn at 30% alpha and its TouchObject is frozen.
			buttonNext.setAlpha(0.3f);
			buttonNext.GetComponent<TouchObject>().freeze();
		}else{
			buttonNext.setAlpha(1);
			buttonNext.GetComponent<TouchObject>().unfreeze();
		}
		
		
		// The star count is clamped to 0..3, so the picture is stars-0.png through stars-3.png; 5
		// becomes 3.
		starsNum = Mathf.Max(0, Mathf.Min(3, starsNum));
		stars.setPictureName("stars-" + starsNum + ".png");
	}
}
