/*
 * Shows prefabs named in slideNames, loaded from Resources, one at a time in place of the object's
 * first child. A tap or startMessage calls activate, which waits until slideDelay has passed since
 * the last change and the current slide's Animation or AnimatedSprite has stopped. It then either
 * plays the first slide's animation once or swaps in the next slide and plays it. Update_This
 * repeats activate so the show runs on its own while playing on awake, looping or partway through.
 */
using UnityEngine;

public class ObjectSlideShow : TouchObject {

	public string startMessage;
	public bool playOnAwake;
	public bool autoPlay=true;
	public float slideDelay=0.2f;
	public bool loop=false;
	public string[] slideNames;

	private bool firstPlay=true;
	private GameObject slide;
	private int slideNum;
	private float lastTime;
	private bool playStarted=false;
	
	
	
	void Start()
	{
		if(transform.childCount>0)
		{
			slide=transform.GetChild(0).gameObject;
		}
		if(slide!=null)
		{						
			deleteSlide(slide);
		}			
		slide=getSlide(0);
	}
	
	private void playSlide()
	{
		firstPlay=false;
		if(slide.animation !=null)
		{
			slide.animation.Play();
		}
		else
		{
			AnimatedSprite spr=slide.GetComponent<AnimatedSprite>();
			if(spr!=null)
			{
				spr.Play();
			}
		}
	}
	private bool hasAnimation(GameObject obj)
	{
		bool res=false;
		if(obj.animation !=null)
		{
			res=true;
		}
		else
		{
			AnimatedSprite spr=obj.GetComponent<AnimatedSprite>();
			if(spr!=null)
			{
				res=true;
			}
		}
		return res;
	}

	private bool isPlaying(GameObject obj)
	{
		bool res=false;
		if(obj.animation !=null && obj.animation.isPlaying)
		{
			res=true;
		}
		else
		{
			AnimatedSprite spr=obj.GetComponent<AnimatedSprite>();
			if(spr!=null)
			if(spr.isPlaying())
			{
				res=true;
			}
		}
		return res;
	}

	protected override void onTapAction ()
	{
		print("onTapAction: " + hasAnimation(slide).ToString() + isPlaying(slide).ToString());
		activate();
	}
	
	private void activate()
	{		
		// lastTime starts at 0, so the first activation waits only until Time.time reaches
		// slideDelay.
		float dt=Time.time-lastTime;		
		playStarted=true;
		
		if(dt>=slideDelay)
		{
			
			bool play=false;
			
			if(!hasAnimation(slide))
			{
				play=true;
			}
			
			if(hasAnimation(slide) && !isPlaying(slide))
			{
				play=true;
			}
			
			if(play)
			{				
				print("activate");
				lastTime=Time.time;
				
				// On the first activation a slide with an animation is played in place instead of
				// replaced; playSlide clears firstPlay, so later activations advance.
				if(firstPlay && hasAnimation(slide))
				{
					playSlide();
				}
				else
				{
					updateSlide();
				}
			}
		}
	}
	
	protected override void Update_This ()
	{		
		bool get=false;
		
		if(playOnAwake && firstPlay)
		{
			get=true;
		}
		
		if(playStarted && loop)
		{
			get=true;
		}
		
		if(playStarted && slideNum>0)
		{
			get=true;
		}
		
		// Without autoPlay, automatic advancing stops at the last index: with 4 names it halts
		// once slideNum reaches 3, and only taps or startMessage move on from there.
		if(slideNum>=slideNames.Length-1 && !autoPlay)
		{
			get=false;
		}
		
		if(get)
		{
			activate();		
		}
	}
	
	private void updateSlide()
	{
		slideNum++;
		// Wraps to 0 after the last name, so 3 names play as 0, 1, 2, 0.
		if(slideNum>=slideNames.Length)
		{
			slideNum=0;
		}
		
		GameObject obj=getSlide(slideNum);
		
		if(slide!=null)
		{						
			deleteSlide(slide);
		}						
		
		slide=obj;
		// getSlide made the new slide a child, and here it becomes a sibling under this object's
		// parent; the slide built in Start stays a child.
		slide.transform.parent=transform.parent;
		
		playSlide();
	}

	protected override void CatchMessage(string message)
	{
		if(message.Length>0)
		if(message==startMessage)
		{
			onTapAction();
		}
	}
	
	
	
	private GameObject getSlide(int n)
	{
		GameObject obj=null;
		string spriteName=slideNames[n];		
		GameObject spritePrefab=Resources.Load(spriteName) as GameObject;
		if(spritePrefab!=null)
		{								
			obj=Instantiate(spritePrefab,transform.position,transform.rotation) as GameObject;						
			obj.transform.parent=transform;
		}	
		return obj;
	}
	
	private void deleteSlide(GameObject obj)
	{
		// The MeshFilter's mesh is a separate object, so it is cleared and destroyed on its own
		// before the GameObject.
		MeshFilter mesh=obj.GetComponent<MeshFilter>();
		if(mesh!=null)
		{
			if(mesh.mesh!=null)
			{
				mesh.mesh.Clear();
				Destroy(mesh.mesh);
			}
		}
		
		Destroy(obj);		
	}
}
