/*
 * Plays a numbered run of frame pictures on the sibling SpriteTextureMap2D, stepping one frame per
 * delay. The step direction dir is 1 going forward, -1 going back and 0 when stopped. Play, a tap
 * or startMessage sets dir, and switchCader clears or reverses it at the ends. With switchOnTap
 * the timer is disabled and frames advance only on taps.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteTextureMap2D))]
public class AnimatedSprite : TouchObject
{
	public int firstCader = 1;
	public int lastCader = 2;

	public float caderDelay = 0.1f;
	public float lastCaderDelay = 0.1f;

	public string cadersName = "none";
	
	public string startMessage;
	public bool switchOnTap;
	public bool startOnAwake = false;
	
	public bool loop = false;
	public float loopDelay = 0;
	
	public bool frontAndBack = true;
	
	/// <summary>
	/// Frame that waits lastCaderDelay instead of caderDelay; Start makes it lastCader when left
	/// negative.
	/// </summary>
	public int topCader = -1;
	
	private SpriteTextureMap2D spr;
	
	private float lastCaderTime = 0;
	private int currCader = -1;
	
	private int dir = 0;
	
	private bool isLoopDelay = false;
	
	
	private void Start()
	{
		onTapMessageOn = false; 
		currCader = firstCader;
		
		if(topCader < 0)
			topCader = lastCader;
		
		
		spr = this.gameObject.GetComponent<SpriteTextureMap2D>();
		
		if(startOnAwake)
			dir = 1;
		
		if(switchOnTap){
			// Delays of 1e7 seconds keep the timer in Update_This from ever firing, so only
			// onTapAction steps the frame.
			caderDelay = 1e7f;
			loopDelay = 1e7f;
			lastCaderDelay = 1e7f;
		}
	}
	
	protected override void Update_This()
	{
		if(dir != 0 && !switchOnTap){
			
			float dTime = Time.time - lastCaderTime;
			
			float delay = caderDelay;
			
			// The delay is chosen by position: the top frame uses lastCaderDelay, and the first
			// frame right after a loop wrap uses loopDelay.
			if(currCader == topCader)
				delay = lastCaderDelay;
			
			if(currCader == firstCader && isLoopDelay)
				delay = loopDelay;
			
			if(dTime >= delay || switchOnTap){
				switchCader();
			}
		}
	}
	
	private void switchCader()
	{
		isLoopDelay = false;
		
		lastCaderTime = Time.time;
		// The frame is clamped into firstCader..lastCader. With first 1 and last 4, frames run 1,
		// 2, 3, 4, then with frontAndBack they run 3, 2, 1.
		currCader = Mathf.Min(lastCader, Mathf.Max(firstCader, currCader + dir));
		
		if(currCader == lastCader){
			if(frontAndBack)
				dir = -1;
			else
				dir = 0;
		}
		// Arriving back at the first frame either restarts forward with a loop pause or stops.
		if(currCader == firstCader && dir < 0){
			
			if(loop){
				dir = 1;
				isLoopDelay = true;
			}else
				dir = 0;
		}
		
			
		// With cadersName "fly" and frame 3, the picture is "fly3.png".
		spr.setPictureName(cadersName + currCader.ToString() + ".png");
		
		if(dir < 0 && currCader == firstCader && !loop)
			dir = 0;
	}
	
	protected override void CatchMessage(string message)
	{
		if(message != null && message.Length > 0){
			if(message == startMessage){
				// onTapMessage is sent and audio played only when stopped, and Play ignores calls
				// while running, so repeated triggers never restart the run.
				if(dir == 0){
					SendMessage(onTapMessage);
					playAudio();
				}
				Play();
			}
		}
	}
	
	
	protected override void onTapAction()
	{
		if(dir == 0)
			SendMessage(onTapMessage);
		
		Play();
		if(switchOnTap)
			switchCader();
	}
	
	public void Play()
	{
		print ("play --- " + this.name);
		
		if(dir == 0) {
			dir = 1;
			currCader = firstCader;
		}
	}
	
	public bool isPlaying()
	{
		return dir != 0;
	}

}
