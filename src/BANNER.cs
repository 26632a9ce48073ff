/*
 * Static switch for an advertising banner. init picks the Android binding or the other platform's
 * binding once. create and close add and remove the banner while bannerOn tracks its state. Both
 * create and close do nothing unless available approves.
 */
using UnityEngine;

public class BANNER
{
	private static bool bannerOn = false;
	
	private static bool ready = false;
	
	public static void init()
	{
		if(!ready)
		{
			ready = true;
			Debug.Log("Banner INIT");
			
			if(Application.platform == RuntimePlatform.Android)
				AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");		//Android ID
			else
				AdWhirlBinding.init("YOUR_ADWHIRL_SDK_KEY");	//iOS ID
				
		}
	}
	
	
	
	public static bool available()
	{
		bool fl = false;
		
		// The banner is offered only when PUBLIC.version equals "VESRION_LITE" and the screen does
		// not exceed 640 by 960 in either orientation. For example, 768 by 1024 turns it off.
		if(PUBLIC.version == "VESRION_LITE")
			fl = true;
		
		if((Screen.width > 640 && Screen.height > 960) || (Screen.width > 960 && Screen.height > 640))
			fl = false;
		
		return fl;
	}
	
	public static void create()
	{
		if(available())
		if(!bannerOn)
		{
			if(!ready)
				init();
			
			if(Application.platform == RuntimePlatform.Android)
			{
				float mult = AdMobAndroid.getScreenDensity();
				// On Android the offsets of 160 and 50 are multiplied by the screen density.
				AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, Screen.width / 2 - 160 * mult, Screen.height - 50 * mult);
			}
			else
				AdWhirlBinding.createBanner(0, Mathf.Round(Screen.height / 2f - 50));
			
			bannerOn = true;
			
			Debug.Log("Banner ON");
		}
	}
	
	public static void close()
	{
		if(available())
		if(bannerOn)
		{
			if(!ready)
				init();
			
			if(Application.platform == RuntimePlatform.Android)
				AdMobAndroid.destroyBanner();
			else
				AdWhirlBinding.destroyBanner();
			
			Debug.Log("Banner OFF");
			
			bannerOn = false;
		}
	}
	
	public static bool isOn()
	{
		return bannerOn; 
	}
	
}
