/*
 * Follows a level's life through the stub host: waiting for the camera, ending and grading, the
 * HUD, the result page, ROOT's messages, and loading another level. The tests drive it with
 * frames, World.Say messages, taps, and keys pushed into Input.keysDown. The host clears the keys
 * after each frame's Update, so a key that is added is seen only by the next frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A level, its HUD, the result page, ROOT's messages and level loading.
public class LevelTests
{
	[Fact]
	public void ALevelWaitsForTheCameraThenEndsAtTheLastCrashGradedOnItsResultPage()
	{
		World.Empty();
		Program.Scene(3);
		// With the camera moved away, target 0 stays frozen. FramesUntil, which allows up to 30
		// seconds by default, must see it unfreeze, with the camera back at x 0.
		Camera.main.transform.position = new Vector3(200, 0, -100);
		Host.Frame();
		Assert.Same(PUBLIC.ROOT.transform, PUBLIC.game.transform.parent);
		Assert.Equal(new Vector3(0, 768, -10), PUBLIC.pageResult.transform.position);
		Assert.True(World.Target(0).isFrozen());
		Assert.True(Host.FramesUntil(() => !World.Target(0).isFrozen()));
		Assert.Equal(new Vector3(0, 0, -100), Camera.main.transform.position);
		Assert.Equal(3, PUBLIC.level);
		// Program.Play then finishes the level. It must grade three stars, mark level 3 passed,
		// and leave the camera at the result page's height of 768 with the game off.
		Program.Play();
		Assert.Equal("stars-3.png", World.Stars());
		Assert.True(RESULTS.isPassed(3));
		Assert.Equal(new Vector3(0, 768, -100), Camera.main.transform.position);
		Assert.False(PUBLIC.gameOn);
	}

	[Fact]
	public void TheGradeFollowsTheTimeTheMenuKeyBreaksAndTheClockRunsOut()
	{
		// Each case waits a number of seconds and then ends the level. Three seconds gives two
		// stars and seven gives one. The Menu key gives none. At 10.5 seconds with no message the
		// clock has run out, also with no stars.
		foreach (var (seconds, message, stars) in new[] { (3f, "GAME-OVER", 2), (7f, "GAME-OVER", 1), (0f, "Menu", 0), (10.5f, null, 0) })
		{
			World.Level(5);
			// FramesUntil with a condition that never holds runs 0.02-second frames until the loop
			// time reaches the seconds, about 150 frames for 3 seconds.
			Host.FramesUntil(() => false, seconds);
			if (message == "Menu")
				Input.keysDown.Add(KeyCode.Menu);
			if (message != null)
				World.Say(message);
			Assert.Equal("stars-" + stars + ".png", World.Stars());
		}
	}

	[Fact]
	public void PausingTheApplicationStopsTheClock()
	{
		World.Level(4);
		// Time.time jumps 60 seconds with no frame while the application is paused. The level's
		// clock must not count that time, so the grade stays at three stars.
		Host.Pause(true);
		Time.time += 60;
		Host.Pause(false);
		World.Say("GAME-OVER");
		Assert.Equal("stars-3.png", World.Stars());
	}

	[Fact]
	public void TheHudCountsDownTheTimeAndTheCrashesAndCanBeHidden()
	{
		World.Level(6);
		// After one second of frames, the HUD's first number must read between 88 and 90.
		Host.FramesUntil(() => false, 1);
		GameObject hud = GameObject.Find("INTERFACE-GAME");
		int time = int.Parse(World.Shown(hud.GetComponentsInChildren<SpriteNumber2D>()[0].gameObject));
		Assert.InRange(time, 88, 90);
		// Tapping target 0 counts one crash out of three. The counter holding the slash picture
		// shows this as 1slash3.
		Program.Tap(World.Target(0).transform.position);
		GameObject count = hud.GetComponentsInChildren<SpriteTextureMap2D>().First(s => s.getPictureName() == "num-slash.png").gameObject;
		Assert.Equal("1slash3", World.Shown(count));

		World.Empty();
		Program.Scene(7);
		// After one frame, the hide flag scales the HUD to zero.
		PUBLIC.game.hideInterfaceGame = true;
		Host.Frame();
		Assert.Equal(Vector3.zero, GameObject.Find("INTERFACE-GAME").transform.localScale);
	}

	[Fact]
	public void TheResultPageShowsStarsTimeAndButtonsWithNextOnlyOnceTheLevelIsPassed()
	{
		World.Level(8);
		// Two results in a row must leave a single ButtonsPanel, and the number shown must be the
		// second time, 45. A Fail grades zero stars.
		PUBLIC.pageResult.setResult("Good", 123);
		PUBLIC.pageResult.setResult("Fail", 45);
		Assert.Single(PUBLIC.pageResult.GetComponentsInChildren<ButtonsPanel>());
		Assert.Equal("45", World.Shown(PUBLIC.pageResult.GetComponentsInChildren<SpriteNumber2D>().Single().gameObject));
		Assert.Equal("stars-0.png", World.Stars());
		Assert.NotNull(World.Button("REPLAY"));
		Assert.NotNull(World.Button("MENU"));
		// Level 8 is not passed yet, so MORE is frozen at alpha 0.3 and a tap on it loads nothing.
		Assert.True(World.Button("MORE").isFrozen());
		Assert.Equal(0.3f, World.Button("MORE").renderer.material.color.a);
		Program.Tap(World.Button("MORE").transform.position);
		Assert.Empty(World.loaded);

		// Once level 8 has a pass recorded, MORE is no longer frozen, and tapping it loads level
		// 1.
		RESULTS.Add(8, 1);
		RESULTS.Add(8, 0);
		PUBLIC.pageResult.setResult("Fail", 45);
		Assert.False(World.Button("MORE").isFrozen());
		Program.Tap(World.Button("MORE").transform.position);
		Assert.Equal(new[] { 1 }, World.loaded);

		// Level 1, which MORE started, passed; level 28, never passed, broken by the Menu key before
		// GAME-READY: Next stays greyed.
		RESULTS.Add(PUBLIC.level, 3);
		World.Empty();
		Program.Scene(28);
		// The camera is placed at the result page's height, and 60 seconds pass before a single
		// frame. The Menu key is then seen by the next frame's Update.
		Camera.main.transform.position = new Vector3(0, 768, -100);
		Time.time += 60;
		Host.Frame();
		Input.keysDown.Add(KeyCode.Menu);
		Host.Frame();
		Assert.Equal("stars-0.png", World.Stars());
		Assert.True(World.Button("MORE").isFrozen());
	}

	[Fact]
	public void RootStartsLevelsSetsTheLanguageOpensPagesQuitsAndPassesTheRestOn()
	{
		World.Level(9);
		int unloads = Resources.unloadCount;
		// The first wait ends at the first UnloadUnusedAssets call. The 10.5 seconds that follow
		// must bring exactly two more.
		Host.FramesUntil(() => Resources.unloadCount > unloads);
		Host.FramesUntil(() => false, 10.5f);
		Assert.Equal(unloads + 3, Resources.unloadCount);
		World.Say("RUSSIAN");
		Assert.Equal("RUSSIAN", PUBLIC.language);
		World.Say("ENGLISH");
		Assert.Equal("ENGLISH", PUBLIC.language);
		// HELLO is passed on to GAME, but PLAY is handled and not passed on.
		string output = World.Output(() => { World.Say("HELLO"); World.Say("PLAY"); });
		Assert.Contains("GAME catched message: HELLO", output);
		Assert.DoesNotContain("GAME catched message: PLAY", output);
		World.Say("WELVIVO.RU");
		World.Say("APPSTORE");
		// APPSTORE opens the App Store link on the iPhone and the market link on Android.
		Application.platform = RuntimePlatform.Android;
		World.Say("APPSTORE");
		Assert.Equal(new[] { "http://site.example", "http://itunes.apple.com/app/idAPP_STORE_ID", "https://market.android.com/details?id=com.example.app" }, Application.openedURLs);
		// Escape is read in the next frame's Update and quits.
		Input.keysDown.Add(KeyCode.Escape);
		Host.Frame();
		Assert.True(Application.quitCalled);

		// Each message loads a level, recorded in World.loaded in this order: 7 directly, then 8
		// for both MORE and REPLAY, 0 for MESSAGE_LANGUAGE, 1 for the second REPLAY, and 999 for
		// MESSAGE_INFO.
		foreach (string message in new[] { "MESSAGE_STARTLEVEL-7", "MORE", "REPLAY", "MESSAGE_LANGUAGE", "REPLAY", "MESSAGE_INFO" })
			World.Say(message);
		Assert.Equal(new[] { 7, 8, 8, 0, 1, 999 }, World.loaded);
	}

	[Fact]
	public void StartLevelLoadsTheLevelsSceneWithRootPageAndGameMadeAnew()
	{
		World.Level(1);
		GameObject root = PUBLIC.ROOT;
		GAME game = PUBLIC.game;
		TextureMapPlist atlas = ResourceManager.getAtlas("interface");
		// One frame must be enough for the old ROOT and GAME to compare equal to null, for a new
		// GAME on level 2 to be in place, and for a fresh atlas to be loaded.
		PUBLIC.StartLevel(2);
		Host.Frame();
		Assert.True(root == null && game == null);
		Assert.Equal(2, PUBLIC.levelPrevious);
		Assert.Equal(2, PUBLIC.game.level);
		Assert.NotSame(atlas, ResourceManager.getAtlas("interface"));
		// Start runs at the start of a frame for scripts that have not started yet. The new scene
		// therefore needs a second frame before its result page is in place.
		Host.Frame();
		Assert.Equal(new Vector3(0, 768, -10), PUBLIC.pageResult.transform.position);
		Assert.True(PUBLIC.ROOT != root);
	}
}
