/*
 * Drives the touch and animation components through the example's scenes. Each test loads a level
 * with World.Level, places sprites under ROOT with World.Put, then taps, sends messages or steps
 * frames with Host, and reads back the pictures shown and the messages logged at ROOT. Run turns a
 * series of frames into one string holding one shown value per frame, so a whole timing sequence
 * is checked in a single assertion.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Touch, buttons, flipbooks, AnimationCaders, ObjectAnimator and ObjectStates.
public class TouchTests
{
	// What obj shows after each of n frames of dt.
	static string Run(Component obj, int n, float dt = 0.1f)
	{
		// The frame is stepped before sampling, so the first character is what shows after dt, not
		// at the start.
		return string.Concat(Enumerable.Range(0, n).Select(i => { Host.Frame(dt); return World.Shown(obj); }));
	}

	[Fact]
	public void ATapPicksTheNearestTouchableObjectAndSendsItsMessageUpToRoot()
	{
		World.Level(10);
		TouchObject far = World.Put<TouchObject>("num-1", 0);
		TouchObject near = World.Put<TouchObject>("num-1", 0);
		far.onTapMessage = "FAR";
		near.onTapMessage = "NEAR";
		// With near at z -5 and far at z 0, the tap reaches near.
		near.transform.position = new Vector3(0, 200, -5);
		Assert.Contains("ROOT catched message: NEAR", World.Tap(24));
		// A frozen object is skipped and the tap falls through to the one behind it, and once
		// far's renderer is disabled nothing answers at all.
		near.freeze();
		Assert.Contains("ROOT catched message: FAR", World.Tap(24));
		far.renderer.enabled = false;
		Assert.DoesNotContain("catched", World.Tap(0));

		TouchObject ball = new GameObject().AddComponent<TouchObject>();
		ball.gameObject.AddComponent<SphereCollider>();
		ball.transform.position = new Vector3(200, 200, 0);
		ball.transform.parent = PUBLIC.ROOT.transform;
		ball.onTapMessage = "BALL";
		// The sphere answers at 19 units from its centre but not at 21, so its edge lies between
		// the two.
		Assert.Contains("ROOT catched message: BALL", World.Tap(219));
		Assert.DoesNotContain("BALL", World.Tap(221));
	}

	[Fact]
	public void TouchObjectTagSendsItsTagAndPlaysOnTagRun()
	{
		World.Level(11);
		Animation bell = World.Put<Animation>("num-2", -200);
		bell.clip = new AnimationClip { name = "ring", length = 1 };
		bell.tag = "BELL";
		bell.gameObject.AddComponent<TouchObjectTag>();
		Assert.Contains("ROOT catched message: BELL", World.Tap(-200));
		// A tap only sends the tag, and the BELL-RUN message is what starts the animation.
		Assert.False(bell.isPlaying);
		World.Say("BELL-RUN");
		Assert.True(bell.isPlaying);
	}

	[Fact]
	public void ArrowButtonsSetTheArrowFlagsWhileAFingerTouchesOrSlidesOffThem()
	{
		World.Level(12);
		World.Put<ArrowButton>("num-1", -300).left = true;
		World.Put<ArrowButton>("num-2", 300);
		// Touches are in screen pixels, here the world point plus (512, 384).
		Input.touches.Add(new Vector2(-300 + 512, 200 + 384));
		Host.Frame();
		Assert.True(PUBLIC.arrowLeftTouched);
		Assert.False(PUBLIC.arrowRightTouched);
		PUBLIC.arrowLeftTouched = false;
		// The finger slides off the left button to x -100, yet the cleared flag comes back true.
		Input.touches[0] = new Vector2(-100 + 512, 200 + 384);
		Host.Frame();
		Assert.True(PUBLIC.arrowLeftTouched);
	}

	[Fact]
	public void ButtonsToggleTheirStatesOnTapAndOnMessages()
	{
		World.Level(13);
		Resources.Register("off", ResourceManager.createSprite("interface", "num-0"));
		Resources.Register("on", ResourceManager.createSprite("interface", "num-1"));
		ObjectButton button = World.Put<ObjectButton>("bg", 0);
		World.Tap(0);
		Assert.True(button.isPressed());
		// Shown also includes the bg sprite, so its name is stripped to leave the state digit from
		// the registered off and on prefabs.
		Assert.Equal("1", World.Shown(button).Replace("bg", ""));
		World.Tap(0);
		Assert.Equal("0", World.Shown(button).Replace("bg", ""));

		ObjectButtonSprite light = World.Put<ObjectButtonSprite>("num-0", 300);
		light.stateNames = new[] { "num-0.png", "num-1.png" };
		light.onTapMessage = "LIGHT";
		Assert.Contains("ROOT catched message: LIGHT", World.Tap(300));
		Assert.Equal("1", World.Shown(light));
		World.Say("LIGHT-OFF");
		Assert.Equal("0", World.Shown(light));
		World.Say("LIGHT-ON");
		Assert.Equal("1", World.Shown(light));
		// A disabled button ignores the tap and keeps its last state.
		light.enabled = false;
		World.Tap(300);
		Assert.Equal("1", World.Shown(light));
	}

	/// <summary>
	/// Builds a flipbook over num-0 to num-3 in which each frame holds 0.15 s and the last one
	/// holds 0.45 s.
	/// </summary>
	static AnimatedSprite Flipbook(float x)
	{
		AnimatedSprite flip = World.Put<AnimatedSprite>("num-0", x);
		flip.cadersName = "num-";
		flip.lastCader = 3;
		flip.caderDelay = 0.15f;
		flip.lastCaderDelay = 0.45f;
		return flip;
	}

	[Fact]
	public void AnimatedSpriteRunsItsFramesFrontAndBackByTheirDelays()
	{
		World.Level(14);
		AnimatedSprite flip = Flipbook(0);
		flip.startOnAwake = true;
		// Sampled every 0.1 s, frame 2 shows twice and frame 3 holds for five samples because of
		// its longer delay, then 2 and 1 play back.
		Assert.Equal("22333332211", Run(flip, 11));
	}

	[Fact]
	public void AnimatedSpriteLoopsGoesOneWayStartsOnTapOrMessageAndSwitchesOnTap()
	{
		World.Level(15);
		AnimatedSprite loop = Flipbook(-300), oneWay = Flipbook(-150), tapped = Flipbook(0), told = Flipbook(150), switcher = Flipbook(300);
		loop.startOnAwake = oneWay.startOnAwake = loop.loop = true;
		loop.loopDelay = 0.25f;
		oneWay.frontAndBack = false;
		told.startMessage = "GO";
		told.onTapMessage = tapped.onTapMessage = "FLIP";
		switcher.switchOnTap = true;
		// After reaching 1, the loop waits its 0.25 s delay and starts again from 2, while oneWay
		// stops on its last frame.
		Assert.Equal("223333322111223333", Run(loop, 18));
		Assert.Equal("3", World.Shown(oneWay));
		Assert.Contains("ROOT catched message: FLIP", World.Tap(0));
		Assert.Equal("2", World.Shown(tapped));
		// Starting by message also logs the FLIP message at ROOT, as a tap would.
		Assert.Contains("ROOT catched message: FLIP", World.Output(() => World.Say("GO")));
		Assert.Equal("2", World.Shown(told));
		World.Tap(300);
		World.Tap(300);
		// After two taps, the switcher holds its last frame for all ten samples.
		Assert.Equal("3333333333", Run(switcher, 10));
	}

	[Fact]
	public void SlidersFlipThroughPrefabOrAtlasSlidesAtTheSliderOnTap()
	{
		World.Level(16);
		for (int i = 1; i <= 3; i++)
			Resources.Register("slide" + i, ResourceManager.createSprite("interface", "num-" + i));
		ObjectSlider slider = World.Put<ObjectSlider>("bg", -200);
		slider.slideName = "slide";
		slider.slideCount = 3;
		slider.slideDelay = 0.15f;
		slider.slideLastDelay = 0.25f;

		ObjectSliderSprite atlasSlider = World.Put<ObjectSliderSprite>("bg", 200);
		// The atlas slider takes its slides from this material's texture, and it gets a 100-unit
		// collider so that taps at its centre hit it.
		atlasSlider.renderer.sharedMaterial = new Material((Shader)null) { mainTexture = new Texture { name = "slides", width = 256, height = 32 } };
		GameObject.Destroy(atlasSlider.GetComponent<BoxCollider>());
		atlasSlider.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		atlasSlider.slideName = "slide";
		atlasSlider.slideCount = 3;
		atlasSlider.switchOnTap = true;
		GameObject placeholder = ResourceManager.createSprite("interface", "num-0");
		placeholder.renderer.sharedMaterial = atlasSlider.renderer.sharedMaterial;
		placeholder.transform.parent = atlasSlider.transform;
		Host.Frame();
		Host.Frame();
		// Within two frames the placeholder child that uses the same material is destroyed, and a
		// single slide1 sprite is created at the slider's position.
		Assert.True(placeholder == null);
		SpriteTextureMap2D slide = atlasSlider.GetComponentsInChildren<SpriteTextureMap2D>().Single(s => s.gameObject != atlasSlider.gameObject);
		Assert.Equal("slide1", slide.getPictureName());
		Assert.Equal(new Vector3(200, 200, 0), slide.transform.position);
		Assert.Equal(new Vector2(64, 32), slide.getSize());
		Assert.Single(GameObject.FindObjectsOfType(typeof(SpriteTextureMap2D)), s => ((SpriteTextureMap2D)s).getPictureName() == "slide1");

		World.Tap(-200);
		// The prefab slider runs from 1 to 3 and back, with 0.15 s per slide and 0.25 s on the
		// last one, and with loop set it climbs again after 1.
		Assert.Equal("bg1bg2bg2bg3bg3bg3bg2bg2bg1bg1bg1", Run(slider, 11));
		slider.loop = true;
		World.Tap(-200);
		Assert.Equal("bg1bg2bg2bg3bg3bg3bg2bg2bg1bg1bg2bg2bg3", Run(slider, 13));
		// Each tap on the switching atlas slider steps one slide and turns back at either end: 2,
		// 3, 2, 1, 2, 3.
		Assert.Equal("232123", string.Concat(Enumerable.Range(0, 6).Select(i =>
		{
			World.Tap(200);
			return atlasSlider.GetComponentsInChildren<SpriteTextureMap2D>()[1].getPictureName().Substring(5);
		})));
	}

	[Fact]
	public void ASlideShowPlaysEachSlidesAnimationInTurn()
	{
		World.Level(17);
		foreach (string name in new[] { "show1", "show2" })
		{
			GameObject prefab = new GameObject(name);
			prefab.AddComponent<Animation>().clip = new AnimationClip { name = "a", length = 0.3f };
			Resources.Register(name, prefab);
		}
		ObjectSlideShow show = World.Put<ObjectSlideShow>("bg", 0);
		show.slideNames = new[] { "show1", "show2" };
		Host.Frame();
		Func<string, Animation> slide = name => GameObject.Find(name + "(Clone)")?.animation;
		// The first slide is loaded but waits for a tap.
		Assert.False(slide("show1").isPlaying);
		World.Tap(0);
		Assert.True(slide("show1").isPlaying);
		Assert.True(Host.FramesUntil(() => !slide("show1").isPlaying));
		World.Tap(0);
		Assert.True(slide("show2").isPlaying);
		// When the second slide ends it is removed and the first one plays again.
		Assert.True(Host.FramesUntil(() => slide("show2") == null && slide("show1").isPlaying));
	}

	[Fact]
	public void AnimationCadersMovesTheTextureRectAcrossTheStrip()
	{
		World.Empty();
		AnimationCaders caders = new GameObject().AddComponent<AnimationCaders>();
		Sprite2D spr = caders.GetComponent<Sprite2D>();
		spr.Size = new Vector2(32, 32);
		spr.TextureCoords = new Rect(0, 0, 32, 32);
		spr.renderer.sharedMaterial = new Material((Shader)null) { mainTexture = new Texture { width = 256, height = 256 } };
		caders.texSize = new Vector2(128, 128);
		caders.cadersNumber = 6;
		string places = string.Concat(Enumerable.Range(0, 7).Select(i => { Host.Frame(0.1f); return spr.TextureCoords.x + "," + spr.TextureCoords.y + " "; }));
		// The rect steps 34 units (its 32-unit width plus 2) along the row, wraps to y 34 after x
		// 102, and returns to 0,0 after six frames.
		Assert.Equal("0,0 34,0 68,0 102,0 0,34 34,34 0,0 ", places);
		Host.Frame(0.1f);
		// Each uv is the rect divided by the 256-unit texture with v flipped, which gives x =
		// 34/256 and v = 1 - (0 + 32)/256.
		Assert.Equal(new Vector2(34f / 256, 1 - 32f / 256), spr.GetComponent<MeshFilter>().sharedMesh.uv[0]);
	}

	[Fact]
	public void ObjectAnimatorPlaysOnTapOrMessageFrontAndBackAndLoopsWithADelay()
	{
		World.Level(18);
		Animation wave = World.Put<Animation>("num-1", 0);
		wave.clip = new AnimationClip { name = "wave", length = 0.3f };
		wave.playAutomatically = false;
		ObjectAnimator animator = wave.gameObject.AddComponent<ObjectAnimator>();
		animator.onFinishMessage = "WAVED";
		animator.messageToStart = "WAVE";
		animator.frontAndBack = true;
		World.Tap(0);
		Assert.True(wave.isPlaying);
		Assert.Contains("ROOT catched message: WAVED", World.Output(() => Host.FramesUntil(() => false, 0.5f)));
		World.Say("WAVE");
		// With frontAndBack set, the second run plays backwards at speed -1 and still reports
		// WAVED.
		Assert.Equal(-1, wave["wave"].speed);
		Assert.Contains("ROOT catched message: WAVED", World.Output(() => Host.FramesUntil(() => false, 0.5f)));

		Animation spin = World.Put<Animation>("num-2", 200);
		spin.clip = new AnimationClip { name = "spin", length = 0.3f };
		ObjectAnimator looping = spin.gameObject.AddComponent<ObjectAnimator>();
		looping.isLoop = true;
		looping.delayAnimation = 0.5f;
		looping.onLoopMessage = "SPUN";
		string output = World.Output(() => Host.FramesUntil(() => false, 2));
		// Each cycle is 0.3 s of clip plus a 0.5 s delay, so 2 s holds two full loops and two SPUN
		// messages.
		Assert.Equal(2, output.Split("ROOT catched message: SPUN").Length - 1);
	}

	[Fact]
	public void ObjectStatesSwapsStatesOnMessagesAndReturnsToTheBase()
	{
		World.Level(19);
		Resources.Register("calm", ResourceManager.createSprite("interface", "num-0"));
		Resources.Register("happy", ResourceManager.createSprite("interface", "num-1"));
		ObjectStates face = new GameObject("FACE").AddComponent<ObjectStates>();
		face.transform.parent = PUBLIC.ROOT.transform;
		face.baseStateName = "calm";
		face.stateNames = new[] { "happy" };
		face.stateSwitchMessages = new[] { "SMILE" };
		face.stateDuration = 0.5f;
		Host.Frame();
		// After the first frame the base state, calm, is shown.
		Assert.Equal("0", World.Shown(face));
		World.Say("SMILE");
		Assert.Equal("1", World.Shown(face));
		// Waiting 0.6 s passes the 0.5 s stateDuration, so the face returns to calm.
		Host.FramesUntil(() => false, 0.6f);
		Assert.Equal("0", World.Shown(face));
	}
}
