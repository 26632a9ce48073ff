/*
 * Moves an object without physics by stepping its position each frame. The step combines a force
 * that follows a drag or device tilt, a launch velocity and spin set through addVelocity and
 * addTorque, and a downward term that grows with age. A touch on the object starts a drag and
 * wakes it; the drag ends when the touch point jumps more than 40 units in one frame. The force is
 * recomputed each update unless the object sleeps, and it is capped at forceLimit. Lifetime and
 * off-screen limits delete the object.
 */
using UnityEngine;

public class ObjectFallSimple : TouchObject
{
	public bool		dragOn = true;
	public float	dragRate = 40;
	public float	accelerationRate = 200;
	public float	lifeTime = -1;
	public bool		sleepOnStart = false;
	public bool		killOutside = false;
	
	private bool	sleep;
	
	private float	startTime;		// when obj was created - using for lifetime
	
	
	private Vector2 tapLast = Vector2.zero;
	
	private Vector3 thisForce = Vector3.zero;
	private Vector3 thisSpeed = Vector3.zero;
	private float	thisSpin = 0;
	private bool	isDrag;

	private float	forceLimit = 50f;

	//----------------------------------------------------
	void Start()
	{
		startTime = Time.time;
		
		tapLast = gameObject.transform.position;

		
		if(sleepOnStart)
		{
			sleep = true;
		}
	}
	
	//----------------------------------------------------
	protected override void Update_This()
	{
		if( !frozen )
		{
			int dVal = 40;
			Vector2 curTouch = getTouchPointThis();
			Vector2 dPos = curTouch -tapLast;

			// A jump of more than 40 units between frames, as when the finger lifts and lands
			// elsewhere, ends the drag.
			if ( isDrag && dPos.magnitude > dVal )
			{
				isDrag = false;
			}

			if ( !sleep ) dragThis();
			
			tapLast = curTouch;

			move();
			
			checkOutside();
			checkLifeTime();
		}
	}
	
	//----------------------------------------------------
	private void move()
	{
		Vector3 pos = transform.position;
		// The fall term grows 300 units per second for each second of age, so after 2 seconds the
		// object sinks at 600 units per second plus any other motion.
		float fallTime = (Time.time -startTime) *300;

		transform.position = new Vector3( pos.x +(thisForce.x +thisSpeed.x) *Time.deltaTime, 
		                                  pos.y +(thisForce.y +thisSpeed.y -fallTime) *Time.deltaTime, pos.z );

		// Spin is in degrees per second, converted to radians with 3.14/180.
		transform.RotateAroundLocal( new Vector3(0,0,1), thisSpin *Time.deltaTime *3.14f /180 );
	}
	
	//----------------------------------------------------
	protected void dragThis()
	{
		Vector3 force = Vector3.zero;
		
		if( isDrag )
		{
			force = getDragForce();
		}
		else
		{
			force = getFallForce();
		}
		
		// A zero force leaves the previous force in place, and a sleeping object keeps its last
		// force, which is zero until the first drag or fall step.
		if( accelerationRate > 0 && force.magnitude > 0 )
		{
			addForce( correctForce(force) );
		}
	}

	//----------------------------------------------------
	protected override void onTouchAction()
	{
		isDrag = true;
		sleep = false;
	}
	
	//----------------------------------------------------
	Vector2 getTouchPointThis()
	{
		Vector2 pos = Vector2.zero;
		
		if( Input.touchCount > 0 )
		{
			pos = Input.GetTouch(0).position;
		}
		else if( Input.GetMouseButton(0) )
		{
			pos = Input.mousePosition;
		}
		
		// Returns coordinates centred on the screen. With no touch or mouse button, the raw (0,0)
		// becomes (-480,-320) on a 960×640 screen.
		return new Vector2( pos.x -Screen.width/2, pos.y -Screen.height/2 );
	}

	//----------------------------------------------------
	Vector3 getDragForce()
	{
		Vector2 curPos = gameObject.transform.position;
		Vector2 tapPos = Vector2.zero;

		// Mouse drags use one eighth of dragRate; touch drags use the full rate and follow the
		// newest touch.
		float r = dragRate /8;
		int n = Input.touchCount;
		
		if( n > 0 )
		{
			r = dragRate;
			tapPos = Input.GetTouch(n -1).position;
		}
		else 
		{
			tapPos = Input.mousePosition;
		}

		tapPos = new Vector2( tapPos.x -Screen.width/2, tapPos.y -Screen.height/2 );

		
		Vector2 dPos = tapPos -curPos;

		// With dragRate 40, a touch 100 units away gives a force of 4000, which correctForce then
		// cuts to 50.
		Vector3 dVec = new Vector3(dPos.x *r, dPos.y *r, transform.localPosition.z);
		
		return dVec;
	}

	//----------------------------------------------------
	Vector3 correctForce( Vector3 force )
	{
		// Keeps the direction and caps the length; a force of (300,400) becomes (30,40).
		if( force.magnitude > forceLimit )
		{
			force = force.normalized;
			force *= forceLimit;
		}
		
		return force;
	}
	
	//----------------------------------------------------
	Vector3 getFallForce()
	{
		Vector3 force = Vector3.zero;
		
		Vector2 accel = Input.acceleration;
		
		if( accel.magnitude > 0 )
		{
			force = accel.normalized *accelerationRate;
			force.z = transform.localPosition.z;
			
			if( Input.deviceOrientation == DeviceOrientation.LandscapeLeft )
			{
				Vector2 v = force;
				force.x = -v.y;
				force.y = v.x;
			}
		}
		else
		{
			force = new Vector3(0, -1, 0) *accelerationRate;
		}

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
		
		if( lifeTime > 0 && currentTime > lifeTime ) delete();
	}
	
	//----------------------------------------------------
	void addForce(Vector3 force)
	{
		// This replaces the force rather than adding to it; addTorque and addVelocity also replace
		// their values.
		thisForce = force;
	}
	
	//----------------------------------------------------
	public void addTorque(float spin)
	{
		thisSpin = spin;
	}
	
	//----------------------------------------------------
	public void addVelocity(Vector3 speed)
	{
		thisSpeed = speed;
	}
}
