/*
 * Fades the material's alpha to zero over fadeTime seconds after a tap or a matching message, then
 * sends messageOnFinish and stops. startFade swaps in a new material on a named transparent shader
 * that keeps the texture, and sets da to -1. isOn blocks a second fade.
 */
using UnityEngine;

public class ObjectFade : TouchObject
{
	public float fadeTime = 1;

	public string messageToStart;
	public string messageOnFinish;

	float da;
	bool isOn = true;
	
	//----------------------------------------------------
	protected override void Update_This()
	{
		if( da != 0 && isOn )
		{
			Color c = renderer.material.color;
			
			if( c.a <= 0 )
			{
				da = 0;
				SendMessage( messageOnFinish );
				isOn = false;
			}
			else
			{
				// Alpha drops by deltaTime/fadeTime each frame, so from 1 with fadeTime 2 it
				// reaches 0 after 2 seconds. The next update sees 0 and finishes.
				c.a = Mathf.Max( 0, c.a +da *Time.deltaTime /fadeTime);
			}
			
			renderer.material.color = c;
		}
	}
	
	//----------------------------------------------------
	void startFade()
	{
		if( da == 0 && isOn )
		{
			Shader s = Shader.Find( "Unlit/Transparent Extra" );
			Material m = new Material( s );
			m.mainTexture = renderer.material.mainTexture;
			renderer.material = m;
			da = -1;
		}
	}
	
	//----------------------------------------------------
	protected override void onTapAction()
	{
		startFade();
	}
	
	//----------------------------------------------------
	protected override void CatchMessage(string message)
	{
		if( message != null && message.Length > 0 && message == messageToStart )
		{
			startFade();
		}
	}
}
