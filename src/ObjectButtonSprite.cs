/*
 * Cycles through stateNames on each tap by changing the picture name on the sibling
 * SpriteTextureMap2D. The messages onTapMessage + "-OFF" and + "-ON" force state 0 or 1.
 */
using UnityEngine;

public class ObjectButtonSprite : TouchObject 
{
	public string[] stateNames = new string[] {"off", "on"};
	
	private int stateNum = 0;
	
	private SpriteTextureMap2D spr;
	
	private void Awake()
	{
		spr = gameObject.GetComponent<SpriteTextureMap2D>();
	}
	
	protected override void onTapAction()
	{
		if(enabled)
			updateState();
	}
	
	private void updateState()
	{
		setState(stateNum + 1);
	}
	
	private void setState(int n)
	{
		stateNum = n;
		
		// Values past the end wrap to 0, so two names alternate 0, 1, 0.
		if(stateNum >= stateNames.Length)
			stateNum = 0;
		
		spr.setPictureName(stateNames[stateNum]);
	}

	public bool isPressed(){
		
		return stateNum > 0;
	}

	protected override void CatchMessage(string message)
	{
		// With onTapMessage "SOUND", "SOUND-OFF" sets state 0 and "SOUND-ON" sets state 1.
		if(message == onTapMessage + "-OFF")
			setState(0);
		
		if(message == onTapMessage + "-ON")
			setState(1);
	}
	
	private void deleteState(GameObject obj)
	{
		PUBLIC.Delete(obj);
	}
}
