/*
 * Receives string messages, handles known ones by starting levels, setting the language or opening
 * web pages, and rebroadcasts the rest to its children as CatchMessage. Every frame it also frees
 * unused assets at most every five seconds and polls the Escape and Menu keys.
 */
using UnityEngine;

public class ROOT : MonoBehaviour 
{
	float unloadTime;
	
	string getStoreURL() 
	{
		string url = "http://itunes.apple.com/app/idAPP_STORE_ID";
		
		if (Application.platform == RuntimePlatform.Android) 
		{
			url = "https://market.android.com/details?id=com.example.app";
		}
		return url;
	}
	
	void MessageManager(string message)
	{
		int val = -1;
		print("ROOT catched message: "+message);
		
		// A start-level message carries its level after a hyphen: "MESSAGE_STARTLEVEL-3" becomes
		// case "MESSAGE_STARTLEVEL" with val 3.
		if (message.Contains("MESSAGE_STARTLEVEL-")) 
		{
			string[] strs = message.Split('-');
			message = strs[0];
			val = int.Parse(strs[1]);
		}
		
		switch (message) 
		{
		case "GAME-READY":
			{
				PUBLIC.level = PUBLIC.game.level;
				startGame();
				return;
			}
		case "RUSSIAN": 
		{
			PUBLIC.language = "RUSSIAN";
			return;
		}
		case "ENGLISH":
		{
			PUBLIC.language = "ENGLISH";
			return;
		}
		case "REPLAY": 
		{
			// Replays the previous level, but never a level below 1.
			PUBLIC.StartLevel(Mathf.Max(1, PUBLIC.levelPrevious));
			return;
		}
		case "MORE":
		{
			PUBLIC.StartLevel(PUBLIC.levelPrevious + 1);
			return;
		}
		case "MESSAGE_STARTLEVEL":
		{
			PUBLIC.StartLevel(val);
			return;
		}
		case "MESSAGE_LANGUAGE":
		{
			PUBLIC.StartLevel(0);
			return;
		}
		case "MESSAGE_INFO":
		{
			PUBLIC.StartLevel(999);
			return;
		}
		case "WELVIVO.RU":
		{
			Application.OpenURL("http://site.example");
			return;
		}
		case "APPSTORE":
		{
			Application.OpenURL(getStoreURL());
			return;
		}}
		// Only messages that no case handled reach this point; "PLAY" is dropped, and receivers
		// are optional.
		if (message != null && message != "PLAY")
		{
			BroadcastMessage("CatchMessage", message, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update () 
	{
		refreshMemory();
		checkAndroidButtons();
	}
	
	void checkAndroidButtons() 
	{
		if ( Input.GetKeyDown(KeyCode.Escape) ) 
			Application.Quit();
		
		if ( Input.GetKeyDown(KeyCode.Home) ) 
			Debug.Log("home");
		
		if ( Input.GetKeyDown(KeyCode.Menu) ) 
			MessageManager("BREAK-GAME");
	}
	
	void startGame()
	{
		PUBLIC.game.Go();
	}
	
	void refreshMemory()
	{
		// unloadTime starts at 0, so the first unload comes once Time.time passes five seconds.
		float tm = Time.time - unloadTime;
		
		if (tm > 5) 
		{
			Resources.UnloadUnusedAssets();
			unloadTime = Time.time;
		}
	}
}
