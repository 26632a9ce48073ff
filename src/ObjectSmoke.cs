/*
 * Spawns an instance of the sampleName resource every generateTime seconds as a child. Each
 * instance gets an ObjectCloudSample set up with this object's wind and gravity settings and a
 * scale of 90 to 100 percent of sampleScale. Spawning halts while frozen or paused;
 * stateSwitchMessage toggles the pause, and playOnStart sets its first value.
 */
using UnityEngine;

// ObjectCloudSample prefab
// load in cycle with step generateTime
// move with wind force

public class ObjectSmoke : ObjBase {
	
	public string sampleName="none";
	public float sampleScale=1;
	public float windDirection;
	public float windForce;
	public bool useGravitation;
	public float generateTime=1.0f;
	public string stateSwitchMessage;
	public bool playOnStart=true;
	private float lastTime;
	private bool pause;
		
	void Start()
	{
		if(!playOnStart)
		{
			pause=true;
		}
	}
	
	private void startClouds()
	{
		lastTime=Time.time;
		
		// Seeds ten clouds at once, passing 0 to 9 to setTime, and restarts the spawn timer.
		for(int n=0;n<10;n++)
		{
			generateCloud(n);
		}
	}
	
	private GameObject generateCloud(float time)
	{
		GameObject obj=Instantiate(Resources.Load(sampleName),transform.position,transform.rotation) as GameObject;
		obj.transform.parent=transform;
		obj.AddComponent<ObjectCloudSample>();
		ObjectCloudSample cloud=obj.GetComponent<ObjectCloudSample>();
		cloud.sampleName=sampleName;
		cloud.windForce=windForce;
		cloud.windDirection=windDirection;
		cloud.sampleScale=sampleScale*Random.Range(0.9f,1.0f);
		cloud.useGravitation=useGravitation;
		cloud.setTime(time);
		
		return obj;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
		if(!frozen)
		if(!pause)
		if(Time.time-lastTime>=generateTime)
		{
			lastTime=Time.time;
			generateCloud(0);
		}
		
	}
	
	protected override void CatchMessage(string message)
	{
		if(message==stateSwitchMessage)
		{
			pause=!pause;
		}
		
	}
}
