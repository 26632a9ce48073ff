/*
 * Breaks an object into pieces on a tap, a collision or a matching message. After a tap or
 * collision it deletes itself on its next update. Each piece copies a Resources prefab, or this
 * object when none loads, and receives an ObjectFall with a randomized lifetime. isCollided blocks
 * further piece spawns from collisions and is cleared every delay seconds.
 */
using UnityEngine;

public class ObjectExplosion : TouchObject
{
	public bool explodeOnTap = true;
	public bool explodeOnCollide = true;
	public int pieceNumber = 20;
	public float pieceScale = 1;
	public float pieceSpeed = 200;
	public float pieceLifeTime = 3;
	public string startMessage;
	public string  pieceName;
	
	public float delay = 2;
	
	private float dTime;
	private bool isCollided;
	private bool toKill;
	
	//----------------------------------------------------
	void Start()
	{
	}
	
	//----------------------------------------------------
	protected override void Update_This()
	{
		dTime += Time.deltaTime;
		if( dTime > delay )
		{
			dTime = 0;
			isCollided = false;
		}
		
		if( toKill ) delete();
	}
	
	//----------------------------------------------------
	Transform getParent()
	{
		return transform.root;
	}
	
	//----------------------------------------------------
	GameObject getPiece()
	{
		GameObject obj = null;
		
		GameObject gb = Resources.Load( pieceName ) as GameObject;
		if( gb != null )
		{
			obj =  gb;
		}
		else
		{
			obj = gameObject;
		}
		
		return obj;
	}
	
	//----------------------------------------------------
	void generatePieces(Vector3 srcPos)
	{
		for(int i = 0; i < pieceNumber; i++)
		{
			Vector3 pos = new Vector3(Random.Range(-100,100), Random.Range(-100,100), 0);
			// The integer Range gives an offset of 5 to 39 units. The same random direction later
			// sets the velocity, so pieces fly away along their offset.
			Vector3 newPos = srcPos +pos.normalized *Random.Range(5,40);
			Quaternion q = Random.rotation;
			// Keeps only the z part of a random rotation, so pieces turn only within the screen
			// plane.
			q.x = 0; q.y = 0;
			
			GameObject obj = (GameObject)Instantiate( getPiece(), newPos, q);
			// ObjectFall requires a Rigidbody, so adding it also supplies the rigidbody whose
			// velocity is set below.
			obj.AddComponent<ObjectFall>();
			obj.name += i;
			obj.transform.parent = getParent();
			obj.transform.localScale = gameObject.transform.localScale *Random.Range(pieceScale/2,pieceScale);
			obj.rigidbody.velocity = pos.normalized *Random.Range(pieceSpeed/2,pieceSpeed);

			ObjectFall sm = (ObjectFall)obj.GetComponent(typeof(ObjectFall));
			sm.lifeTime = pieceLifeTime *(1 +Random.Range(-0.1f,0.1f));
			// A rate of 0 makes ObjectFall skip its own force, so pieces move by their launch
			// velocity and the rigidbody's gravity setting.
			sm.accelerationRate = 0;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if( explodeOnCollide )
		{
			if( !isCollided && pieceName != null ) 
				generatePieces( collision.transform.position );
			isCollided = true;
			toKill = true;
		}
	}
	
	//----------------------------------------------------
	protected override void onTapAction()
	{
		if( explodeOnTap )
		{
			generatePieces( transform.position );
			toKill = true;
		}
	}
	
	//----------------------------------------------------
	protected override void CatchMessage(string message)
	{
		// An empty message never matches. This path spawns pieces but does not set toKill, so the
		// object stays.
		if( message.Length > 0 && message == startMessage )
		{
			generatePieces( transform.position );
		}
	}
}
