/*
 * Drives a rigidbody within the screen plane. While the touch is on this object, it is pulled
 * toward the touch point; otherwise device tilt or a straight-down push moves it. Any nonzero
 * force turns built-in gravity off until the force is zero again. It can start asleep until tapped
 * or slid, and it deletes itself after lifeTime seconds or when more than 100 units past half the
 * screen.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]

public class ObjectFall : TouchObject
{
	public bool		dragOn = true;
	public float	dragRate = 40;
	public float	accelerationRate = 200;
	public bool		useAccelerometer = true;
	public float	lifeTime = -1;
	public bool		sleepOnStart = false;
	public bool		killOutside = false;
	private bool	sleep;

	private float	startTime;		// when obj was created - using for lifetime
	
	//----------------------------------------------------
	void Start()
	{
		startTime = Time.time;
		
		if(sleepOnStart)
		{
			sleep = true;
			rigidbody.useGravity = false;
		}
		
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		// With gravity on at start, tilt is ignored and the fall force points straight down.
		if( rigidbody.useGravity ) useAccelerometer = false;
	}
	
	//----------------------------------------------------
	protected override void Update_This()
	{
		if( !frozen && !sleep )
		{
			{
				Vector3 force = Vector3.zero;
				
				// Drag applies only while the touched id equals this object's instance id.
				if( getTouchedID() == gameObject.GetInstanceID() && dragOn )
				{
					force = getDragForce();
				}
				else
				{
					force = getFallForce();
				}
				
				// A rate of zero or less leaves the rigidbody's gravity setting untouched.
				if( accelerationRate > 0 && !sleep )
				{
					if( force.magnitude > 0 )
					{
						rigidbody.AddForce( force );
						rigidbody.useGravity = false;
					}
					else
					{
						rigidbody.useGravity = true;
					}
				}
			}
			
			checkOutside();
			checkLifeTime();
		}
	}
	
	//----------------------------------------------------
	protected override void onSlideAction()
	{
		if( dragOn ) sleep = false;
	}

	//----------------------------------------------------
	protected override void onTapAction()
	{
		if( dragOn ) sleep = false;
	}

	//----------------------------------------------------
	Vector3 getDragForce()
	{
		Vector2 curPos = gameObject.transform.position;
		Vector2 tapPos = getTouchPoint();
		
		float r = 2f;
		Vector2 dPos = tapPos -curPos;

		// The gain grows with distance and is capped at 2: a touch 100 units away gives 1, and one
		// 400 units away gives 2.
		r = Mathf.Min( r, r *dPos.magnitude /200 );
		
		Vector3 dVec = new Vector3(dPos.x *r, dPos.y *r, transform.localPosition.z);
		
		print( "------ " +dPos.ToString() +":" +curPos.ToString() +" " +tapPos.ToString() );

		return dVec;
	}
	
	//----------------------------------------------------
	Vector3 getFallForce()
	{
		Vector3 force = Vector3.zero;
		
		Vector2 accel = Input.acceleration;
		
		if( useAccelerometer && accel.magnitude > 0 )
		{
			force = accel.normalized *accelerationRate;
			force.z = transform.localPosition.z;
			
			// In landscape-left the tilt vector is turned 90°, mapping (x,y) to (-y,x).
			if( Input.deviceOrientation == DeviceOrientation.LandscapeLeft )
			{
				Vector2 v = force;
				force.x = -v.y;
				force.y = v.x;
			}
		}
		else
		{
			// With no tilt reading, or with the accelerometer off, the force points straight down
			// at accelerationRate.
			force = new Vector3(0, -1, 0) *accelerationRate;
		}
		
		force.z = transform.localPosition.z;
		
		return force;
	}
	
	//----------------------------------------------------
	void checkOutside()
	{
		if( killOutside )
		{
			Vector3 pos = transform.position;
			float mX = Screen.width/2 +100;
			float mY = Screen.height/2 +100;
			
			if( pos.x > mX || pos.x < -mX ) delete();
			if( pos.y > mY || pos.y < -mY ) delete();
		}
	}
	
	//----------------------------------------------------
	void checkLifeTime()
	{
		float currentTime = Time.time -startTime;

		// A lifeTime of zero or less means the object never expires.
		if( lifeTime > 0 && currentTime > lifeTime ) delete();
	}
}
