/*
 * Covers behaviour that touches the device: Camera2D's orthographic size across screen shapes, the
 * banner on small screens, PlayAudio's source settings through TouchObject, PUBLIC.Delete of a
 * sprite tree, and a full run of the example up to Quit. Each test starts from World.Empty or
 * World.Level and moves time forward only through Host.Frame, which runs Start and then Update in
 * the stub's frame order.
 */
using UnityEngine;
using Xunit;

// Camera2D, BANNER, ObjBase and the start.
public class DeviceTests
{
	[Fact]
	public void Camera2DFitsTheOrthographicSizeToTheScreensShape()
	{
		World.Empty();
		Camera cam = new GameObject().AddComponent<Camera2D>().camera;
		Assert.True(cam.orthographic);
		Assert.Equal(384, cam.orthographicSize);
		// A new screen size only takes effect during a frame, so each case runs Host.Frame before
		// reading the size. In the first case the height stays at 768 and the width doubles, and
		// the expected size halves to 192.
		foreach (var (width, height, size) in new[] { (2048, 768, 192), (768, 1024, 512), (960, 640, 320) })
		{
			Screen.width = width;
			Screen.height = height;
			Host.Frame();
			Assert.Equal(size, cam.orthographicSize);
		}
	}

	[Fact]
	public void TheLiteVersionShowsABannerFromLevelTwoOnASmallScreenUntilGameOver()
	{
		string output = World.Output(() =>
		{
			World.Level(2);
			Assert.False(BANNER.isOn());
			// There are three runs. On the iPhone, level 1 must show no banner. Level 2 shows one
			// on both the iPhone and Android. GAME-OVER then takes the banner down each time.
			foreach (var (platform, level) in new[] { (RuntimePlatform.IPhonePlayer, 1), (RuntimePlatform.IPhonePlayer, 2), (RuntimePlatform.Android, 2) })
			{
				World.Empty();
				Screen.width = 480;
				Screen.height = 320;
				Application.platform = platform;
				Program.Scene(level);
				Host.Frame();
				Assert.Equal(level == 2, BANNER.isOn());
				World.Say("GAME-OVER");
				Assert.False(BANNER.isOn());
			}
		});
		// The logged plugin calls show that each platform's banner was both created and destroyed.
		Assert.Contains("AdWhirlBinding.createBanner 0 110", output);
		Assert.Contains("AdWhirlBinding.destroyBanner", output);
		Assert.Contains("AdMobAndroid.createBanner BANNER 80 270", output);
		Assert.Contains("AdMobAndroid.destroyBanner", output);
	}

	[Fact]
	public void PlayAudioSetsTheSourceUpAndASecondPlayStopsALoopingOne()
	{
		World.Empty();
		TouchObject obj = new GameObject().AddComponent<TouchObject>();
		AudioSource source = obj.gameObject.AddComponent<AudioSource>();
		source.clip = new AudioClip { length = 1 };
		// No frame runs here, so the tap plays at once. The first play sets distance, doppler,
		// rolloff and volume. A second play of a clip that does not loop leaves it playing, but
		// once loop is on, the next play stops it.
		obj.activateOnTap();
		Assert.True(source.isPlaying);
		Assert.Equal((100000f, 0f, AudioRolloffMode.Linear, 1f), (source.maxDistance, source.dopplerLevel, source.rolloffMode, source.volume));
		obj.activateOnTap();
		Assert.True(source.isPlaying);
		source.loop = true;
		obj.activateOnTap();
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void DeleteDestroysATreeWithItsMeshes()
	{
		World.Empty();
		GameObject parent = ResourceManager.createSprite("interface", "bg");
		GameObject child = ResourceManager.createSprite("interface", "num-1");
		// The stub's parent setter keeps the child's world position, so both sprites stay where
		// they were made.
		child.transform.parent = parent.transform;
		Mesh mesh = child.GetComponent<MeshFilter>().sharedMesh;
		// No frame runs before the check, so Delete must take the child and its shared mesh along
		// with the parent straight away.
		PUBLIC.Delete(parent);
		Assert.True(parent == null && child == null && mesh == null);
	}

	[Fact]
	public void TheExamplePlaysBothLevelsToTheirResultPagesAndQuits()
	{
		World.Empty();
		// Program.Main drives the whole example. Its printed text must show both result pages, and
		// Quit must have been called.
		string output = World.Output(Program.Main);
		Assert.Contains("The player sees the result page of level 0", output);
		Assert.Contains("The player sees the result page of level 1", output);
		Assert.True(Application.quitCalled);
	}
}
