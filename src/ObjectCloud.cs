/*
 * Spawns a cloud of particles loaded from Resources as children of this object and keeps each one
 * drifting around its own starting spot. Start fills three lists that share one index per
 * particle: the objects, their base positions and their current targets. Each Update_This step
 * moves every particle at a constant speed toward its target and draws a new target when the
 * particle comes close. A tap replaces every target with a point pushed outward from the cloud
 * centre.
 */
using System.Collections;
using UnityEngine;

public class ObjectCloud : TouchObject
{
	public Vector2		size = Vector2.one;				// generation sizes
	public float		particleMinScale = 1f;			// min particle size
	public float		particleMaxScale = 1f;			// max particle size
	public float		particleOscillationWidth;		// size of small area to oscillate around
	/// <summary>
	/// Sets the drift speed together with particleOscillationWidth, at width divided by time units
	/// per second; a width of 20 and a time of 2 give 10 units per second.
	/// </summary>
	public float		particleOscillationTime = 1f;
	public float		particleMinRotation;
	public float		particleMaxRotation;
	public int			particlesNumber = 10;			// number of particles in cloud
	public bool			circleCollider;
	public string		particleName;					// particle prefab name in ./Resources
	public float		onTapForce;

	private ArrayList	particles;						// list of particle 
	private ArrayList	particlesTargets;				// random targets for each particle
	private ArrayList	particlesBase;					// clear starting positions
	
	//----------------------------------------------------
	void Start()
	{
		particles = new ArrayList();
		particlesTargets = new ArrayList();
		particlesBase = new ArrayList();

		for(int i = 0; i < particlesNumber; i++)
		{
			GameObject gb = Instantiate( Resources.Load( particleName )) as GameObject;
			float scale = Random.Range( particleMinScale, particleMaxScale );

			gb.transform.localScale = Vector3.one * scale;
			gb.transform.parent = transform;
			gb.transform.localPosition = generatePosition();
			gb.transform.RotateAround( new Vector3(0,0,1), 
			                           Random.Range( particleMinRotation *Mathf.PI /180, particleMaxRotation *Mathf.PI /180 ));

			particles.Add( gb );
			// The base must be stored before generateTarget(i) runs, because that method reads
			// particlesBase[i].
			particlesBase.Add( gb.transform.localPosition );
			particlesTargets.Add( generateTarget(i) );
			
		}
	}

	//----------------------------------------------------
	Vector3 generatePosition()
	{
		Vector3 pos = Vector3.zero;
		// The half-range shrinks by half the oscillation width so that targets near the edge stay
		// inside size. With size.x 100 and width 20, bases fall in -40..40 and targets in -50..50.
		float rangeX = size.x /2 - particleOscillationWidth /2;
		float rangeY = size.y /2 - particleOscillationWidth /2;
		
		pos.x = Random.Range( -rangeX, rangeX );
		pos.y = Random.Range( -rangeY, rangeY );
		
		return pos;
	}

	//----------------------------------------------------
	Vector3 generateTarget(int n)
	{
		Vector3 newPos = Vector3.zero;
		float size = particleOscillationWidth /2;
		Vector3 cur = (Vector3)particlesBase[n];
		
		newPos.x = Random.Range( cur.x -size, cur.x +size );
		newPos.y = Random.Range( cur.y -size, cur.y +size );
		
		return newPos;
	}

	//----------------------------------------------------
	protected override void Update_This()
	{
		float speed = particleOscillationWidth /particleOscillationTime;
		
		for(int i = 0; i < particlesNumber; i++)
		{
			GameObject obj = (GameObject)particles[i];

			if( obj.animation != null && !obj.animation.isPlaying )
			{
				obj.animation.Play();
			}

			Vector3 dPos = (Vector3)particlesTargets[i] -obj.transform.localPosition;
			
			// A particle within 5 units of its target counts as arrived, so a fresh target is
			// drawn and the step direction is recomputed toward it.
			if( dPos.magnitude <= 5 )
			{
				particlesTargets[i] = generateTarget( i );
				dPos = (Vector3)particlesTargets[i] -obj.transform.localPosition;
			}
			
			dPos = dPos.normalized *speed *Time.deltaTime;
			
			obj.transform.localPosition += dPos;
		}
	}

	//----------------------------------------------------
	bool inRange(Vector3 v)
	{
		bool r = false;
		if( Mathf.Abs(v.x) <= size.x /2 && Mathf.Abs(v.y) <= size.y /2 )
		{
			r = true;
		}
		return r;
	}

	//----------------------------------------------------
	Vector3 getForcedTarget(int n, float force)
	{
		// Gives the base direction from the cloud centre scaled to force, so a base of (30,40)
		// with force 100 yields (60,80). A base at the origin yields zero.
		return ((Vector3)particlesBase[n]).normalized *force;
	}

	//----------------------------------------------------
	protected override void onTapAction()
	{
		// The pushed targets last until each particle arrives. After that, generateTarget returns
		// it to drifting around its base.
		if (onTapForce > 0)
		{
			for(int i = 0; i < particlesNumber; i++)
			{
				particlesTargets[i] = getForcedTarget( i, onTapForce );
			}
		}
	}
	
	//----------------------------------------------------
}
