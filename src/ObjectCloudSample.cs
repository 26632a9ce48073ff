/*
 * Places the object on a closed-form path from elapsed time: a constant wind acceleration at a
 * slightly randomized angle, optional downward gravity, and a scale that grows with time. It
 * deletes itself once it is more than 200 units past half the screen in any direction. setTime
 * restarts the path as if the object had already been moving for the given time.
 */
using UnityEngine;

public class ObjectCloudSample : ObjBase
{
	public string		sampleName;
	
	public float		windDirection;
	public float		windForce;
	public float		sampleScale = 1;
	public bool			useGravitation;
	
	private float		startTime;
	private float		dA;
	private float		maxDX;
	private float		maxDY;
	private float		mass = 0.01f;
	
	// The engine is not to be called from a constructor, so its values are taken here.
	void Awake()
	{
		startTime = Time.time;
		// Scales the wind angle by up to ±10% per instance, which spreads similar samples apart.
		dA = Random.Range( -0.1f, 0.1f );
		maxDX = Screen.width/2 +200;
		maxDY = Screen.height/2 +200;
	}
	
	void Start()
	{
	}
	
	//----------------------------------------------------
	void Update()
	{
		move();

		float px = transform.position.x;
		float py = transform.position.y;

		if( px > maxDX || px < -maxDX || py > maxDY || py < -maxDY )
		{
			PUBLIC.Delete( gameObject );
		}
	}

	//----------------------------------------------------
	public void setTime(float time)
	{
		startTime = Time.time - time;
		move();
	}
	
	//----------------------------------------------------
	void move()
	{
		if ( !frozen )
		{
			float t = Time.time -startTime;
			float gravity = mass *9.8f;
			
			if ( !useGravitation ) gravity = 0;
			float r = (1 +dA) *windDirection *Mathf.PI /180;
			// Uses distance = a·t²/2; windForce 10 at direction 0 after t = 2 gives x = 20.
			float x = windForce *Mathf.Cos( r ) *t *t /2;
			float y = (windForce *Mathf.Sin( r ) -gravity) *t *t /2;
			
			transform.localPosition = new Vector3( x, y, 0 );
			transform.localScale = getScale(t);
			
			transform.RotateAround( new Vector3(0,0,1), Time.deltaTime /3 );
		}
	}
	
	//----------------------------------------------------
	Vector3 getScale(float dt)
	{
		// The scale factor is 0.1 at t = 0 and 1.1 at t = 5, growing with the cube of time.
		float k = 0.1f + Mathf.Pow(dt,3) /(5*5*5);
		return Vector3.one *k *sampleScale;
	}
}
