/*
 * Applies a Z torque of torqueForce on touch, at most once per delayAnimation seconds, with dTime
 * counting up to that cap each update.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectRigid : TouchObject {
	
	public float torqueForce=10;
	public float delayAnimation;
	private float dTime;
	
	protected override void onTouchAction ()
	{
		if(dTime>=delayAnimation)
		{
			rigidbody.AddTorque(0,0,torqueForce);
			dTime=0;
			print("rigid torqued");
		}
	}
	
	protected override void Update_This ()
	{
		dTime=Mathf.Min(dTime+Time.deltaTime,delayAnimation);
	}
}
