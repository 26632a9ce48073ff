/*
 * Holds a rigidbody asleep until a tap, or the first update when sleepOnStart is false, then
 * launches it with startSpeed and a random spin about Z. Once started, each update pushes it along
 * +Z, shrinks it with distance from its start depth, and removes it after lifeTime seconds when
 * lifeTime is positive.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectFallZ : TouchObject {

	public Vector3 startSpeed=Vector2.zero; // start velocity
	public bool sleepOnStart=true;
	public float startRotationMin;
	public float startRotationMax;
	public float scaleVsDeep=1.0f;
	public float lifeTime=-1;
	private bool started=false;	
	private float startTime;
	private float startZ;

	void Start () {	
	}
	
	private void init()
	{
		// set physic material
		collider.material=new PhysicMaterial();
		collider.material.staticFriction=1.0f;
		collider.material.dynamicFriction=1.0f;
		collider.material.bounciness=1.0f;
	
		startZ=transform.position.z;
		
		rigidbody.velocity=startSpeed;
		rigidbody.angularVelocity=new Vector3(0,0,Random.Range(startRotationMin,startRotationMax));
		
		started=true;
		
		startTime=Time.time;
	}
	
	// Update is called once per frame
	protected override void Update_This ()
	{			
		if(!started && !sleepOnStart)
		{
			init();
		}
		
		if(!started)
		{
			rigidbody.Sleep();
		}
		
		if(started)
		{
			rigidbody.AddForce(0,0,rigidbody.mass*10.0f);
			float deep=Mathf.Abs(transform.position.z-startZ);	
			// Scale falls with depth: with scaleVsDeep 1 and 3 units travelled, res is 1/(3+1) =
			// 0.25, and at the start depth it is 1.
			float res=1.0f/(deep*scaleVsDeep+1.0f);				
			transform.localScale=Vector3.one*res;
		}
				
		if(lifeTime>0 && started)
		{
			if(Time.time-startTime>lifeTime)
			{
				delete();
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		
	}
	
	protected override void onTapAction ()
	{		
		 if(!started)
		{
			 init();
		}
	}
}
