/*
 * Grows the object to enlargeScale times its start scale on a tap, messageToStart or a collision,
 * then shrinks x and y back toward the start scale each update.
 */
using UnityEngine;

// catch message handler

public class ObjectTarget : TouchObject {

	private Vector3 startScale;
	private Vector3 myScale;
	private bool isScaled;
	public float enlargeScale=1.5f;
	private bool isTouched;
	public string messageToStart;
	
	void Start () {
		startScale=transform.localScale;
	}
	
	// Update is called once per frame
	protected override void Update_This () {
		
		if(transform.localScale.x>startScale.x)
		{		
			// At one unit per second, a start scale of 1 with enlargeScale 1.5 takes 0.5 s to
			// return.
			float speed=1*Time.deltaTime;
			myScale.x=Mathf.Max(startScale.x,myScale.x-speed);
			myScale.y=Mathf.Max(startScale.y,myScale.y-speed);	
			myScale.z=1;
			transform.localScale=myScale;
		}
		else
		{
			transform.localScale=startScale;
			// A tap since the last rest frame keeps isScaled set for one more frame, so enlarge
			// cannot repeat until a frame passes with no tap.
			if(!isTouched)
			{
				isScaled=false;
			}
			isTouched=false;
		}
	}
	
	protected override void onTapAction ()
	{
		if(!isScaled)
		{
			enlarge();
		}
		isTouched=true;
	}
	
	protected override void CatchMessage (string message)
	{
		if(message!=null)
		if(message.Length>0)
		if(message==messageToStart)
		{
			if(onTapMessageOn)
			{
				SendMessage(onTapMessage);
			}
			onTapAction();
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(!isScaled)
		{
			enlarge();
		}
	}
	
	private void enlarge()
	{
		float scale=enlargeScale;
		transform.localScale=new Vector3(startScale.x*scale,startScale.y*scale,startScale.z*scale);	
		myScale=startScale*scale;
		isScaled=true;
	}
}
