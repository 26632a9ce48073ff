/*
 * Debris body that falls under gravity in the XY plane. It deletes itself after leaving an 800 by
 * 1200 box around the origin or once lifeTime seconds pass. The constraints keep it flat, spinning
 * only about Z.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ExplosionPiece : ObjBase
{
	public float lifeTime = 10000000;
	private float dTime = 0;
	
	private void Start()
	{
		rigidbody.useGravity = true;
		rigidbody.constraints =   RigidbodyConstraints.FreezePositionZ
								| RigidbodyConstraints.FreezeRotationX
								| RigidbodyConstraints.FreezeRotationY;
	}
	
	private void Update()
	{
		Vector3 pos = transform.position;
		
		if(pos.x > 400 || pos.x < -400)
			delete();
		
		if(pos.y > 600 || pos.y < -600)
			delete();
		
		dTime += Time.deltaTime;
		if(dTime >= lifeTime){
			dTime = 0;
			delete();
		}
	}
	
	public void setLifeTime(float time){
		lifeTime = time;
	}
}
