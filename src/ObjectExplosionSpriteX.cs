/*
 * A physics variant of the sprite explosion. Each piece gets an ObjectFall, which brings a
 * Rigidbody, and is launched by setting its velocity and torque, with motion locked to the screen
 * plane. A tap always spawns pieces, but only with explodeOnTap does the object hide and get
 * deleted once its audio stops, so without it repeated taps keep spawning pieces. Collisions and a
 * matching message both go through activateOnTap and are ignored once toKill is set.
 */
using UnityEngine;

public class ObjectExplosionSpriteX : TouchObject
{
	public bool explodeOnTap = true;
	public bool explodeOnCollide = true;
	public bool pieceColliderOn;
	public bool startFromCenter;
	public int pieceNFrom = 1;
	public int pieceNTo = 2;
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

		if( toKill )
		{
			if(audio == null || !audio.isPlaying ) delete();
		}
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
		if( num < 0 || num > pieceNTo ) num = (int)Mathf.Round(Random.Range( pieceNFrom, pieceNTo +1 ));

		string strNum = string.Empty;
		if( pieceNFrom >= 0 && pieceNTo >= 0 ) strNum = num.ToString();
		
		string strName = pieceName +strNum +".png";

		SpriteTextureMap2D spr = obj.GetComponent<SpriteTextureMap2D>();
		spr.setPictureName( strName );
		// Aligns the new sprite with its texture-map offset before the piece is positioned.
		placeSprite( spr );

		if( pieceColliderOn )
		{
			// Adds only a collider here; the Rigidbody comes with the ObjectFall added in
			// generatePieces.
			obj.AddComponent<SphereCollider>();
		}

		return obj;
	}
	
	//----------------------------------------------------
	void placeSprite(SpriteTextureMap2D spr)
	{
		TextureMapItem itm = spr.getMapItem();

		if( spr != null && itm != null)
		{
			// Stores the offset as a fraction of the sprite size and also moves the object by the
			// raw offset. An offset of (10,-5) on a size of (40,20) gives (0.25,-0.25).
			spr.setZeroOffset( new Vector2( itm.spriteOffset.x /itm.spriteSize.x, itm.spriteOffset.y /itm.spriteSize.y ));
			Vector3 pos = spr.transform.position;
			spr.transform.position = pos +(Vector3)itm.spriteOffset;
		}
		else
		{
			Debug.LogWarning( spr.name +" has no SpriteTextureMap2D" );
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
			obj.AddComponent<ObjectFall>();
			
			// A random direction is always drawn. startFromCenter replaces it with the sprite
			// offset, keeping full scale and starting at source plus offset.
			pos = new Vector3(Random.Range(-100,100), Random.Range(-100,100), 0);

			if( !startFromCenter )
			{
				newPos = srcPos +pos.normalized *Random.Range(5,40);
				pScale = Random.Range(pieceScale/2,pieceScale);
			}
			else
			{
				pos = getSprVector(obj);
				newPos = newPos +pos;
			}

			// Both modes get a random rotation within the screen plane.
			q = Random.rotation;
			q.x = 0; q.y = 0;
			
			obj.transform.position = newPos;
			obj.transform.rotation = q;
			obj.name += i;
			obj.rigidbody.AddTorque( 0, 0, Random.Range(-1000,1000));
			obj.transform.localScale = gameObject.transform.localScale *pScale;
			// Locks rotation to the z axis and depth from the moment of creation, the same locks
			// that ObjectFall.Start applies.
			obj.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
			obj.rigidbody.velocity = pos.normalized *Random.Range(pieceSpeed/2,pieceSpeed);
			
			ObjectFall sm = obj.GetComponent<ObjectFall>();
			sm.lifeTime = pieceLifeTime *(1 +Random.Range(-0.1f,0.1f));
			// A nonzero rate makes ObjectFall apply its fall force instead of leaving only
			// gravity.
			sm.accelerationRate = 1000;
		}
	}
	
	//----------------------------------------------------
	void OnCollisionEnter(Collision collision)
	{
		if( explodeOnCollide && !toKill ) activateOnTap();
	}
	
	//----------------------------------------------------
	protected override void onTapAction()
	{
		if( !toKill )
		{
			generatePieces( transform.position );

			if( explodeOnTap )
			{
				toKill = true;
				renderer.enabled = false;
			}
		}
	}
	
	//----------------------------------------------------
	protected override void CatchMessage(string message)
	{
		if( message.Length > 0 && message == startMessage && !toKill )
		{
			Debug.Log( "ObjectExplosion " +name +" statred: " +message );
			activateOnTap();
		}
	}
}
