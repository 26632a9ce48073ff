/*
 * A touch raises the left or right arrow flag in PUBLIC, chosen by left.
 */
using UnityEngine;

public class ArrowButton : TouchObject 
{
	public bool left = false;
	
	protected override void onTouchAction()
	{
		if(left)
			PUBLIC.arrowLeftTouched = true;
		else
			PUBLIC.arrowRightTouched = true;
	}
}
