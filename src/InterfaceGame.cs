/*
 * Heads-up strip with a countdown and a crash counter. Awake adds a background sprite scaled five
 * times wide and records its size with the width set to the screen width. Each unfrozen frame
 * refreshes the countdown and rebuilds the counter when the crash count has changed. "CRASH"
 * messages raise the count, and reaching the number of "CRASH"-tagged objects found at the first
 * build sends "GAME-OVER".
 */
using UnityEngine;

public class InterfaceGame : ObjBase
{
	private float startTime = -1;
	
	
	private GameObject bg;
	private SpriteNumber2D timeSprite;
	private GameObject countSprite;
	
	private float lastTime;
	
	private int maxCrashCount;
	private int currCrashCount;
	
	private int maxTime;
	private Vector2 size = Vector2.zero;
	
	private int lastCrashCount = -1;
	
	public void setMaxTime(int maxT)
	{
		maxTime = maxT;
	}
	
	private void Awake()
	{
		startTime = Time.time;
		
		bg = ResourceManager.createSprite("materials/interface", "bg");
		bg.transform.parent = gameObject.transform;
		
		bg.transform.localScale = new Vector3(5, 1, 1);
		
		
		size = PUBLIC.getSpriteSize(bg);
		size.x = Screen.width;
		
		updateCountSprite();
	}
	
	private void Start()
	{
	}
	
	private void Update ()
	{
		if(!frozen){
			
			updateTimeSprite();
			updateCountSprite();
			
		}
	}
	
	protected override void CatchMessage(string message)
	{
		if(message == "CRASH"){
			
			if(!frozen && startTime >= 0){
				
				currCrashCount ++;
				
				if(currCrashCount >= maxCrashCount){
					
					updateCountSprite();
					
					SendMessage("GAME-OVER");
					
					currCrashCount = -1;
				}
			}
		}
		
	}
		
	private void updateCountSprite()
	{
		// On the first build, maxCrashCount comes from the tagged objects present then and the
		// timer restarts. Later calls delete and recreate the counter only when the count has
		// changed.
		GameObject[] crashes = GameObject.FindGameObjectsWithTag("CRASH");
		
		if(countSprite == null){
			
			maxCrashCount = crashes.Length;
			
			startTime = Time.time;
			
		}else
		if(lastCrashCount != currCrashCount)
		{
			lastCrashCount = currCrashCount;
			
			PUBLIC.Delete(countSprite);
			countSprite = null;
		}
		
		if(countSprite == null){
			GameObject curr = ResourceManager.createNumberSpr(currCrashCount);
			GameObject slash = ResourceManager.createSprite("materials/interface", "num-slash");
			GameObject all = ResourceManager.createNumberSpr(maxCrashCount);
			
			Vector3 right = new Vector3(1,0,0);
			
			// The digits are placed relative to the slash before parenting: the current count 50
			// to the left, the total 30 to the right. Moving the slash afterwards carries both,
			// one unit nearer on z.
			curr.transform.position = slash.transform.position - right * 50;
			all.transform.position = slash.transform.position + right * 30;
					
			curr.transform.parent = slash.transform;
			all.transform.parent = slash.transform;
			
			slash.transform.position = transform.position + new Vector3(0,0,-1);
			slash.transform.parent = transform;
			
			countSprite = slash;
		}
	}
		

	private void updateTimeSprite()
	{
		float timeNow = Time.time;
		// timeInt counts whole tenths since the last refresh, so the number is redrawn at most ten
		// times a second.
		int timeInt = (int) (10 * (timeNow - lastTime));
		
		if(timeSprite == null)
		{
			GameObject gameObj = new GameObject();
			gameObj.AddComponent<SpriteNumber2D>();
			
			timeSprite = gameObj.GetComponent<SpriteNumber2D>();
			timeSprite.setValue(0);
			
			Vector3 prevPos = transform.position;
			
			timeSprite.transform.position = new Vector3(prevPos.x - size.x / 2 + 100, prevPos.y, -1);
			timeSprite.transform.parent = transform;
			
		}else
		if(timeInt > 0)
		{
			lastTime = timeNow;
			// Remaining time is shown in tenths: with maxTime 10 and 3.25 s elapsed the value is
			// 67, floored at 0.
			float timeGame = 10 * (maxTime - timeNow + startTime);
			
			timeSprite.setValue((int) Mathf.Max(0, timeGame));
		}
	}

	public Vector2 getSize()
	{
		return size;
	}
	
	public void setVisible(bool visible)
	{
		if(visible)
			transform.localScale = Vector3.one;
		else
			transform.localScale = Vector3.zero;
	}

}
