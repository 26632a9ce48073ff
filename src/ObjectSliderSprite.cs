/*
 * Runs a flipbook whose frames are SpriteTextureMap2D pictures named slideName plus a 1-based
 * index, each built at runtime and kept as this object's child. The first child's shared material
 * is captured in Start and reused for every frame. A tap, startMessage or autoPlay starts
 * playback. Update_This advances by dir every slideDelay seconds, holding the last frame for
 * slideLastDelay, and updateSlide bounces between 1 and slideCount or restarts from 1, stopping on
 * 1 unless loop is set.
 */
using UnityEngine;

// flipbook object
// includes play modes: loop, autoplay
// catch message function

public class ObjectSliderSprite : TouchObject {

	public string slideName="none";
	public int slideCount=1;
	public float slideDelay=0.5f;
	public float slideLastDelay=1.0f;
	public bool frontAndBack=true;
	public string startMessage;
	public bool switchOnTap=false;
	public bool autoPlay=false;
	public float autoPlayDelay=0.0f;
	public bool loop=false;
	public bool randomStartSlide=false;

	private GameObject slide;
	private int slideNum=1;
	private int dir=1;
	private float dTime;
	private bool isPlay;
	private Material mat;
	
	void Start()
	{
		if(transform.childCount>0)
		{
			slide=transform.GetChild(0).gameObject;
		}
		if(slide)
		{						
			// Must be read before deleteSlide, because mat is the only material getSlide gives new
			// frames; with no child it stays null.
			mat=slide.renderer.sharedMaterial;
			deleteSlide(slide);
		}
		
		if(randomStartSlide)
		{
			// Integer Random.Range excludes its maximum, giving 1 to slideCount.
			slideNum=Mathf.Min(slideCount,(int)Mathf.Round(Random.Range(1,slideCount+1)));
		}
		
		slide=getSlide(slideNum);
	}
	
	protected override void CatchMessage(string message)
	{
		if(message!=null)
		if(message.Length>0)
		if(message==startMessage)
		{
			startPlay();
			playAudio();
			if(onTapMessage!=null)
			if(onTapMessage.Length>0)
			{
				SendMessage(onTapMessage);
			}
		}
	}
	
	private void startPlay()
	{
		dir=1;
		isPlay=true;
		dTime=0;
		if(slide!=null)
		if(!randomStartSlide)
		{
			slideNum=1;
		}
	}
	
	protected override void onTapAction ()
	{
		// With switchOnTap each tap steps one frame and leaves playback stopped; otherwise a
		// non-looping tap starts a stopped run and a looping tap toggles it.
		if(switchOnTap)
		{
			updateSlide();
			isPlay=false;
		}
		else
		if(!loop)
		{
			if(!isPlay)
			{
				startPlay();
			}
		}
		else
		{
			isPlay=!isPlay;
		}
	}
	
	protected override void Update_This ()
	{
		if(isPlay)
		{
			dTime+=Time.deltaTime;
			
			if(isTime(dTime))
			{
				updateSlide();
				dTime=0;
			}
		}
		else
		{
			checkAutoPlay();
		}
	}
	
	private void checkAutoPlay()
	{
		if(autoPlay)
		{
			

			dTime+=Time.deltaTime;
			if(dTime>=autoPlayDelay)
			{			
				isPlay=true;
				slideNum=1;
				dir=1;
			}
		}
	}
	
	private bool isTime(float dt)
	{
		bool res=false;
		if(slideNum==slideCount)
		if(dt>=slideLastDelay)
		{
			res=true;
		}
	
		if(slideNum!=slideCount)
		if(dt>=slideDelay)
		{
			res=true;
		}
		
		return res;
	}
	
	private void updateSlide()
	{
		slideNum+=dir;
		
		if(!frontAndBack)
		if(dir<0)
		{
			slideNum=1;
			dir=1;
		}
		
		// With slideCount 4 and frontAndBack the frames run 1, 2, 3, 4, 3, 2, 1; without it, 1, 2,
		// 3, 4, 1.
		if(slideNum>=slideCount)
		if(dir>0)
		{
			dir=-1;
		}
		
		if(slideNum<=1)
		if(dir<0)
		{
			dir=1;
		}
			
		if(slideNum<=1)
		if(!loop)
		{
			isPlay=false;
		}
		
		GameObject obj=getSlide(slideNum);
		
		if(slide!=null)
		{						
			deleteSlide(slide);
		}
		
		slide=obj;		
				
	}
	
	private GameObject getSlide(int n)
	{
		GameObject obj=null;
		
		string picName=slideName + n.ToString();
		
		// A temporary object is set up here, cloned as the real frame when its MeshFilter has a
		// mesh, then destroyed, so only the clone stays under this transform.
		GameObject texturePrefab = new GameObject();
								
		texturePrefab.AddComponent<SpriteTextureMap2D>();
		texturePrefab.renderer.sharedMaterial=mat;	
		SpriteTextureMap2D texMap=texturePrefab.GetComponent<SpriteTextureMap2D>();
		texMap.setPictureName(picName);								
				
		if(texturePrefab.GetComponent<MeshFilter>().mesh!=null)
		{								
			obj=Instantiate(texturePrefab,transform.position,transform.rotation) as GameObject;						
			obj.transform.parent=transform;
		}	
		deleteSlide(texturePrefab);
		
		return obj;
	}
	
	private void deleteSlide(GameObject obj)
	{
		DestroyImmediate(obj);
	}
}
