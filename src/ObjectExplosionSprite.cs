/*
 * Explodes a sprite into separately built sprite pieces when tapped, hit or sent a matching
 * message, then hides itself and deletes once its audio stops. Pieces are new objects that share
 * this renderer's material and show a picture named pieceName plus a number. They are moved by
 * ObjectFallSimple, not by physics. With startFromCenter, pieces with index up to pieceNTo take
 * that number as their picture and fly along their sprite offset from the source point; other
 * pieces get random pictures, positions, rotations and scales.
 */
using UnityEngine;

public class ObjectExplosionSprite : TouchObject
{
	public bool explodeOnTap = true;
	public bool explodeOnCollide = true;
	public bool startFromCenter;
	public bool collidablePieces;
	public int pieceNFrom = 1;
	public int pieceNTo = 2;
	public int pieceNumber = 20;
	public float pieceScale = 1;
	public float pieceSpeed = 200;
	public float pieceLifeTime = 3;
	
	public string startMessage;
	public string  pieceName;
	public string crashSpriteName;
	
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
		// Clears isCollided every delay seconds; with delay 2 the flag lasts at most about 2
		// seconds.
		if( dTime > delay )
		{
			dTime = 0;
			isCollided = false;
		}

		if( toKill )
		{
			// Deletion waits until no audio is playing, so a sound started by playAudio can finish
			// after the sprite is hidden.
			if(audio == null || !audio.isPlaying ) delete();
		}
	}
	
	//----------------------------------------------------
	Transform getParent()
	{
		Transform res = transform.root;

		// Pieces go under the game object when one exists, otherwise under this object's root.
		if( PUBLIC.game != null ) res = PUBLIC.game.transform;
		
		return res;
	}
	
	//----------------------------------------------------
	GameObject getPiece(int id)
	{
		GameObject obj =  new GameObject();
		obj.name = name +" piece";
		obj.AddComponent<MeshFilter>();
		obj.AddComponent<MeshRenderer>();
		obj.renderer.sharedMaterial = renderer.sharedMaterial;
		obj.AddComponent<SpriteTextureMap2D>();

		int num = id;
		// An id outside 0..pieceNTo gets a rounded random number instead; with a range of 1 to 2,
		// a float in 1..3 is drawn and rounded.
		if( num < 0 || num > pieceNTo ) num = (int)Mathf.Round(Random.Range( pieceNFrom, pieceNTo +1 ));

		string strNum = string.Empty;
		// If either bound is negative, the number is dropped and the picture name becomes
		// pieceName + ".png".
		if( pieceNFrom >= 0 && pieceNTo >= 0 ) strNum = num.ToString();
		
		string strName = pieceName +strNum +".png";

		SpriteTextureMap2D spr = obj.GetComponent<SpriteTextureMap2D>();
		spr.setPictureName( strName );

		if( collidablePieces )
		{
			obj.AddComponent<Rigidbody>();
			obj.AddComponent<SphereCollider>();
		}

		return obj;
	}
	
	//----------------------------------------------------
	void generatePieces(Vector3 srcPos)
	{
		for(int i = 0; i < pieceNumber; i++)
		{
			Vector3 pos = Vector3.zero;
			Vector3 newPos = srcPos;
			Quaternion q = transform.rotation;
			float pScale = pieceScale;
			int id = -1;

			if( startFromCenter )
			{
				id = i;
			}

			GameObject obj = getPiece(id);
			ObjectFallSimple sm = obj.AddComponent<ObjectFallSimple>();


			// The startFromCenter branch keeps the source position, this object's rotation and the
			// full pieceScale, and aims along the sprite's offset. A zero offset leaves pos zero,
			// so the piece gets no launch velocity.
			if( startFromCenter && id <= pieceNTo )
			{
				Vector2 v = getSprVector(obj);
				v = v.normalized;
				pos = new Vector3(v.x*10, v.y*10, 0);
			}
			else
			{
				pos = new Vector3(Random.Range(-100,100), Random.Range(-100,100), 0);
				newPos = srcPos +pos.normalized *Random.Range(5,40);
				q = Random.rotation;
				q.x = 0; q.y = 0;
				pScale = Random.Range(pieceScale/2,pieceScale);
			}

			obj.transform.position = newPos;
			obj.transform.rotation = q;
			obj.name += i;
			// ObjectFallSimple reads this spin value as degrees per second.
			sm.addTorque( Random.Range(-1000,1000));
			obj.transform.parent = getParent();
			obj.transform.localScale = gameObject.transform.localScale *pScale;
			sm.addVelocity( pos.normalized *Random.Range(pieceSpeed/2,pieceSpeed));
			
			sm.lifeTime = pieceLifeTime *(1 +Random.Range(-0.1f,0.1f));
			// A nonzero rate lets ObjectFallSimple apply its fall or drag force, which it caps at
			// forceLimit.
			sm.accelerationRate = 1000;
		}
	}
	
	//----------------------------------------------------
	Vector3 getSprVector(GameObject obj)
	{
		Vector3 v = Vector3.zero;
		
		SpriteTextureMap2D tex = obj.GetComponent<SpriteTextureMap2D>();
		if( tex != null )
		{
			v = tex.getOffset();
		}
		
		return v;
	}
	
	//----------------------------------------------------
	void OnCollisionEnter(Collision collision)
	{
		Debug.Log( name +" was collided by " +collision.collider.name );

		if( explodeOnCollide && !toKill )
		{
			// Setting isCollided lets onTapAction explode even when explodeOnTap is off.
			isCollided = true;
			activateOnTap();
		}
	}
	
	//----------------------------------------------------
	void OnTriggerEnter(Collider collider)
	{
		Debug.Log( name +" was collided by " +collider.name );
		
		if( explodeOnCollide && !toKill )
		{
			isCollided = true;
			activateOnTap();
		}
	}

	
	//----------------------------------------------------
	void createCrashSprite(Vector3 pos)
	{
		if( crashSpriteName != null && crashSpriteName.Length > 0 )
		{
			GameObject obj = ResourceManager.createSprite( renderer.material.mainTexture.name, crashSpriteName );

			if( obj != null )
			{
				obj.transform.position = pos;
				obj.transform.parent = transform.parent;
			}
		}
	}

	//----------------------------------------------------
	void explode(Vector3 pos)
	{
		// The crash sprite marks this object's own position, while the pieces start from pos.
		createCrashSprite( transform.position );
		generatePieces( pos );
		toKill = true;
		isCollided = true;
		// Hiding the sprite and disabling its collider stop further hits while deletion waits for
		// the audio.
		renderer.enabled = false;
		if ( collider != null ) collider.enabled = false;
	}

	//----------------------------------------------------
	protected override void onTapAction()
	{
		if( (explodeOnTap || isCollided) && !toKill )
		{
			explode( transform.position );
		}
	}

	//----------------------------------------------------
	protected override void CatchMessage(string message)
	{
		if( message.Length > 0 && message == startMessage && !toKill )
		{
			playAudio();
			if( onTapMessageOn ) SendMessage( onTapMessage );
			explode( transform.position );
		}
	}
}
