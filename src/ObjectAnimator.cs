/*
 * Drives the first clip of the attached Animation from taps or messageToStart. Awake records the
 * clip name and Start stops it, so nothing plays until triggered. dTime counts up to
 * delayAnimation and gates both taps and loop restarts. In loop mode a finished clip sends
 * onLoopMessage and replays after the delay while turnOn holds; otherwise the end sends
 * onFinishMessage once.
 */
using UnityEngine;

public class ObjectAnimator : TouchObject
{
	public string onFinishMessage;
	public string onLoopMessage;
	public string messageToStart;
	
	public float delayAnimation;
	
	public bool isLoop = false;
	
	public float onClickPause = 0;
	
	public bool frontAndBack = false;
	
	public bool turnOnTap = false;
	
	private float dTime = 0;
	
	private bool isPlaying = false;
	
	private string clipName;
	
	private bool turnOn = false;
	
	private bool firstPlay = true;
	
	private void Awake()
	{
		// An auto-playing clip starts with turnOn set, so loop mode keeps replaying it without a
		// tap.
		if(animation.playAutomatically)
			turnOn = true;
			
		clipName = animation.clip.name;
		animation.Play(clipName);
	}
	
	private void Start()
	{
		animation.Stop(clipName);
	}
	
	private void startPlay()
	{
		animation.Play(clipName);
		isPlaying = true;
		dTime = 0;
	}
	
	private void pausePlay(float delay)
	{
		animation.Stop(clipName);
		
		isPlaying = false;
		dTime = Mathf.Min(0, delayAnimation - delay);
	}
	
	protected override void onTapAction()
	{
		if(turnOnTap)
			turnOn = !turnOn;
		
		if(dTime >= delayAnimation){
			
			if(frontAndBack && !firstPlay){
				AnimationState currState = animation[clipName];
				
				// With frontAndBack every tap after the first reverses the speed, and a reversed
				// run starts from the clip end.
				currState.speed *= -1;
				
				if(currState.speed < 0)
					currState.time = currState.length;
			}
			
			print(animation[clipName].time + " " + animation[clipName].speed);
			
			firstPlay = false;
			startPlay();
		}
		
		// onClickPause stops the clip right after a tap starts it.
		if(onClickPause > 0)
			pausePlay(onClickPause);
	}
	
	protected override void Update_This()
	{
		// dTime is capped at delayAnimation, so comparisons against it become true and stay true.
		dTime = Mathf.Min(dTime + Time.deltaTime, delayAnimation);
		
		if(isLoop)
		{
			if(!animation.isPlaying && isPlaying){
				dTime = 0;
				isPlaying = false;
				SendMessage(onLoopMessage);
			}
			
			if(dTime >= delayAnimation && turnOn)
				startPlay();
			
		}else
		if(isPlaying && !animation.isPlaying){
			SendMessage(onFinishMessage);
			isPlaying = false;
		}
	}
	
	protected override void CatchMessage(string message)
	{
		// The start message takes the same path as a tap, including toggling turnOn.
		if(message.Length > 0)
			if(message == messageToStart)
				onTapAction();
	}
}
