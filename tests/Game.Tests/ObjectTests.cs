/*
 * Plays each kind of scene object through the stub host: explosions and their pieces, falling and
 * rigid bodies, fading and growing targets, clouds and smoke, and localized pictures. Objects are
 * placed in a level with World.Put. They are driven by taps, World.Say messages, collisions sent
 * by SendMessage, Input fields and frames. They are checked by position, scale, alpha, picture
 * name, or by comparing equal to null once destroyed. Count counts the live components of one type
 * across the whole scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Explosions, falling, fade and target, clouds and smoke, localized pictures.
public class ObjectTests
{
	/// <summary>
	/// The condition never holds, so this runs 0.02-second frames until the loop time reaches the
	/// given seconds, about 50 frames per second.
	/// </summary>
	static void Run(float seconds) { Host.FramesUntil(() => false, seconds); }

	static int Count<T>() where T : Component { return GameObject.FindObjectsOfType(typeof(T)).Length; }

	[Fact]
	public void ObjectExplosionThrowsFallingPrefabPiecesOnTapCollisionOrMessage()
	{
		World.Level(20);
		// Registering takes the sprite out of the scene and keeps it as a prefab, so it is not
		// counted as a live object.
		Resources.Register("piece", ResourceManager.createSprite("interface", "num-1"));
		ObjectExplosion bomb = World.Put<ObjectExplosion>("num-2", 0);
		bomb.pieceName = "piece";
		bomb.pieceNumber = 5;
		bomb.pieceLifeTime = 1;
		// The tap explodes the bomb at once, with no frame run. The bomb is gone and five
		// ObjectFall pieces copied from the prefab appear.
		World.Tap(0);
		Assert.True(bomb == null);
		ObjectFall piece = PUBLIC.ROOT.GetComponentsInChildren<ObjectFall>()[0];
		Assert.Equal(5, Count<ObjectFall>());
		Vector3 at = piece.transform.position;
		// One frame must move a piece. Each piece has a one-second life, so all are gone after 1.2
		// seconds of frames.
		Host.Frame();
		Assert.NotEqual(at, piece.transform.position);
		Run(1.2f);
		Assert.Equal(0, Count<ObjectFall>());

		ObjectExplosion mine = World.Put<ObjectExplosion>("num-3", 200);
		mine.pieceName = "piece";
		mine.pieceNumber = 2;
		mine.startMessage = "BOOM";
		// The start message throws the mine's two pieces but leaves the mine in place. A collision
		// with ROOT's transform then throws two more, and the mine is gone after the next frame.
		World.Say("BOOM");
		Assert.Equal(2, Count<ObjectFall>());
		mine.transform.SendMessage("OnCollisionEnter", new Collision { transform = PUBLIC.ROOT.transform });
		Host.Frame();
		Assert.Equal(4, Count<ObjectFall>());
		Assert.True(mine == null);

		// No prefab of that name: the pieces are copies of the object itself.
		ObjectExplosion dud = World.Put<ObjectExplosion>("num-4", -200);
		dud.pieceName = "none";
		dud.pieceNumber = 3;
		World.Tap(-200);
		Assert.True(dud == null);
		// Without a prefab, the dud leaves three copies of itself. Each copy carries ObjectFall,
		// which the count tests through the component's conversion to bool.
		Assert.Equal(3, GameObject.FindObjectsOfType(typeof(ObjectExplosion)).Count(e => ((ObjectExplosion)e).GetComponent<ObjectFall>()));
	}

	[Fact]
	public void ObjectExplosionSpriteCrashesIntoAtlasPiecesAndGoesOnceItsSoundEnds()
	{
		World.Level(21);
		ObjectExplosionSprite crash = World.Put<ObjectExplosionSprite>("num-1", 0);
		crash.pieceName = "numWhite-";
		crash.pieceNFrom = 8;
		crash.pieceNTo = 9;
		crash.pieceNumber = 20;
		crash.crashSpriteName = "stars-0";
		crash.onTapMessage = "CRASH";
		crash.gameObject.AddComponent<AudioSource>().clip = new AudioClip { length = 0.5f };
		// The tap sends CRASH to ROOT and hides the renderer and collider. It throws 20
		// simple-fall pieces into GAME, chosen from numWhite-8 to numWhite-9, and puts the crash
		// sprite under ROOT. The object itself stays until its 0.5-second sound ends.
		Assert.Contains("ROOT catched message: CRASH", World.Tap(0));
		Assert.False(crash.renderer.enabled || crash.collider.enabled);
		Assert.Equal(20, PUBLIC.game.GetComponentsInChildren<ObjectFallSimple>().Length);
		Assert.Contains(PUBLIC.game.GetComponentsInChildren<SpriteTextureMap2D>(), s => s.getPictureName() == "numWhite-9.png");
		Assert.Contains(PUBLIC.ROOT.GetComponentsInChildren<SpriteTextureMap2D>(), s => s.getPictureName() == "stars-0.png");
		Assert.True(crash.audio.isPlaying);
		Run(0.6f);
		Assert.True(crash == null);

		// These are three other ways to set an explosion off with tapping disabled: a trigger, a
		// collision with its own collider, or its start message. Each must destroy the object
		// within one frame.
		foreach (Action<ObjectExplosionSprite> start in new Action<ObjectExplosionSprite>[] {
			c => c.transform.SendMessage("OnTriggerEnter", c.collider),
			c => c.transform.SendMessage("OnCollisionEnter", new Collision { collider = c.collider }),
			c => World.Say("BANG") })
		{
			ObjectExplosionSprite other = World.Put<ObjectExplosionSprite>("num-2", 200);
			other.startMessage = "BANG";
			other.explodeOnTap = false;
			start(other);
			Host.Frame();
			Assert.True(other == null);
		}
	}

	[Fact]
	public void ObjectExplosionSpriteXThrowsRigidbodyPiecesAndPiecesExpire()
	{
		World.Level(22);
		ObjectExplosionSpriteX blast = World.Put<ObjectExplosionSpriteX>("num-1", 0);
		blast.pieceName = "numBrown-";
		blast.pieceNFrom = 8;
		blast.pieceNTo = 9;
		blast.pieceNumber = 20;
		World.Tap(0);
		Assert.True(blast == null);
		// The blast's pieces are told apart from other ObjectFall objects by the " piece" in their
		// names. Each piece's Rigidbody must freeze rotation on X and Y and position on Z.
		ObjectFall[] pieces = ((ObjectFall[])GameObject.FindObjectsOfType(typeof(ObjectFall))).Where(p => p.name.Contains(" piece")).ToArray();
		Assert.Equal(20, pieces.Length);
		Assert.All(pieces, p => Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ, p.rigidbody.constraints));
		Assert.Contains(pieces, p => p.GetComponent<SpriteTextureMap2D>().getPictureName() == "numBrown-9.png");

		// A bare ExplosionPiece at the origin lives out its 0.5 seconds. One placed at x 500 is
		// destroyed on the first frame.
		ExplosionPiece expiring = new GameObject().AddComponent<ExplosionPiece>();
		expiring.lifeTime = 0.5f;
		ExplosionPiece outside = new GameObject().AddComponent<ExplosionPiece>();
		outside.transform.position = new Vector3(500, 0, 0);
		Host.Frame();
		Assert.True(outside == null && expiring != null);
		Run(0.5f);
		Assert.True(expiring == null);
	}

	[Fact]
	public void ObjectFallFallsFollowsTheAccelerometerAndTheDragAndExpires()
	{
		World.Level(23);
		ObjectFall fall = World.Put<ObjectFall>("num-1", -300);
		fall.lifeTime = 0.8f;
		ObjectFall tilt = World.Put<ObjectFall>("num-2", 0);
		tilt.rigidbody.useGravity = false;
		ObjectFall drag = World.Put<ObjectFall>("num-3", 300);
		World.Put<ObjectFall>("num-4", 700).killOutside = true;
		// The test then runs 25 frames, which is 0.5 seconds. Acceleration toward +x pushes the
		// piece that has no gravity. The held mouse at screen (812, 584) is world (300, 200) once
		// the centre (512, 384) is subtracted, which is where the drag piece sits. The mouse then
		// moves to x 400 with a one-pixel jitter each frame.
		Input.acceleration = new Vector3(1, 0, 0);
		Input.mousePosition = new Vector3(300 + 512, 200 + 384, 0);
		Input.mouseButton = true;
		for (int i = 0; i < 25; i++)
		{
			Host.Frame();
			Input.mousePosition = new Vector3(400 + 512 + i % 2, 200 + 384, 0);
		}
		// Over that half second, fall drops to between 150 and 190, and tilt moves 10 to 50 on x
		// but keeps its y of 200. The drag piece is pulled past 305. The killOutside piece at x
		// 700 is gone, leaving three.
		Assert.InRange(fall.transform.position.y, 150, 190);
		Assert.InRange(tilt.transform.position.x, 10, 50);
		Assert.Equal(200, tilt.transform.position.y);
		Assert.True(drag.transform.position.x > 305);
		Assert.Equal(3, Count<ObjectFall>());
		// With the same acceleration, turning the device to LandscapeLeft makes tilt rise above
		// 200. By then fall's 0.8-second life has ended.
		Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
		Run(0.5f);
		Assert.True(tilt.transform.position.y > 200);
		Assert.True(fall == null);
	}

	[Fact]
	public void SimpleFallZAndRigidObjectsMoveTheirOwnWay()
	{
		World.Level(24);
		// The pressed mouse at world (-300, 200) is on held, so held falls less than free.
		ObjectFallSimple held = World.Put<ObjectFallSimple>("num-1", -300);
		ObjectFallSimple free = World.Put<ObjectFallSimple>("num-2", -200);
		free.addVelocity(new Vector3(100, 0, 0));
		free.addTorque(90);
		ObjectFallZ sink = World.Put<ObjectFallZ>("num-3", 200);
		sink.lifeTime = 1;
		ObjectRigid rigid = World.Put<ObjectRigid>("num-4", 0, -300);
		rigid.torqueForce = 50;
		Input.mousePosition = new Vector3(-300 + 512, 200 + 384, 0);
		Input.mouseButton = true;
		// free moves 100 units per second on x, so 0.3 seconds takes it from -200 to about -170,
		// and the torque turns it. sink stays within 0.1 of y 200.
		Run(0.3f);
		Assert.True(held.transform.position.y > free.transform.position.y + 10);
		Assert.InRange(free.transform.position.x, -180, -160);
		Assert.NotEqual(0, free.transform.rotation.z);
		Assert.InRange(sink.transform.position.y, 199.9f, 200);

		// The mouse is now held on rigid at (0, -300). Its spin must reach at least 10 but no more
		// than torqueForce times 0.3, which is 15.
		Input.mousePosition = new Vector3(512, -300 + 384, 0);
		Run(0.3f);
		Assert.InRange(rigid.rigidbody.angularVelocity.z, 10, 50 * 0.3f);
		Input.mouseButton = false;
		Host.Frame();
		// Once tapped, sink moves back in z and shrinks below scale one. After 1.1 more seconds it
		// has outlived its one-second life.
		World.Tap(200);
		Run(0.5f);
		Assert.True(sink.transform.position.z > 0);
		Assert.True(sink.transform.localScale.x < 1);
		Run(0.6f);
		Assert.True(sink == null);
	}

	[Fact]
	public void ObjectFadeFadesOutAndObjectTargetEnlargesAndShrinksBack()
	{
		World.Level(25);
		ObjectFade fade = World.Put<ObjectFade>("num-1", -300);
		fade.messageOnFinish = "FADED";
		fade.fadeTime = 0.5f;
		ObjectFade told = World.Put<ObjectFade>("num-2", -200);
		told.messageToStart = "FADE";
		// The tap switches the material to the transparent shader and starts the fade. With
		// fadeTime 0.5, another 0.6 seconds reaches alpha 0 and sends FADED to ROOT.
		World.Tap(-300);
		Assert.Equal("Unlit/Transparent Extra", fade.renderer.material.shader.name);
		Assert.InRange(fade.renderer.material.color.a, 0.5f, 0.99f);
		Assert.Contains("ROOT catched message: FADED", World.Output(() => Run(0.6f)));
		Assert.Equal(0, fade.renderer.material.color.a);
		World.Say("FADE");
		Assert.True(told.renderer.material.color.a < 1);

		ObjectTarget tapped = World.Put<ObjectTarget>("num-3", 0);
		ObjectTarget called = World.Put<ObjectTarget>("num-4", 100);
		ObjectTarget hit = World.Put<ObjectTarget>("num-5", 200);
		called.messageToStart = "GROW";
		called.onTapMessage = "GREW";
		// One frame runs the targets' Start before anything else. tapped grows from a tap and
		// called from its start message, after which it sends GREW. hit grows from a collision.
		// Right after, tapped and called are between 1.4 and 1.5 and hit is exactly 1.5. After 0.6
		// seconds all are back to scale one.
		Host.Frame();
		World.Tap(0);
		Assert.Contains("ROOT catched message: GREW", World.Output(() => World.Say("GROW")));
		hit.transform.SendMessage("OnCollisionEnter", new Collision());
		Assert.All(new[] { tapped, called }, t => Assert.InRange(t.transform.localScale.x, 1.4f, 1.5f));
		Assert.Equal(1.5f, hit.transform.localScale.x);
		Run(0.6f);
		Assert.All(new[] { tapped, called, hit }, t => Assert.Equal(Vector3.one, t.transform.localScale));
	}

	[Fact]
	public void CloudsDriftAndFlyOutOnTapAndSmokeEmitsPuffsThatDrift()
	{
		World.Level(26);
		Resources.Register("puff", ResourceManager.createSprite("interface", "num-0"));
		ObjectCloud cloud = World.Put<ObjectCloud>("bg", 0);
		cloud.particleName = "puff";
		cloud.size = new Vector2(200, 100);
		cloud.particlesNumber = 4;
		cloud.particleOscillationWidth = 20;
		cloud.particleOscillationTime = 0.1f;
		cloud.onTapForce = 500;
		// The first frame makes four puffs as the cloud's children. Over one second each stays
		// within 20 of where it started. After a tap with force 500, one more second sends every
		// puff more than 150 from the centre.
		Host.Frame();
		Transform[] puffs = Enumerable.Range(0, cloud.transform.childCount).Select(cloud.transform.GetChild).ToArray();
		Vector3[] places = puffs.Select(p => p.localPosition).ToArray();
		Run(1);
		Assert.Equal(4, puffs.Length);
		Assert.All(puffs, p => Assert.InRange((p.localPosition - places[Array.IndexOf(puffs, p)]).magnitude, 0, 20));
		World.Tap(0);
		Run(1);
		Assert.All(puffs, p => Assert.True(p.localPosition.magnitude > 150));

		ObjectSmoke smoke = new GameObject("SMOKE").AddComponent<ObjectSmoke>();
		smoke.transform.parent = PUBLIC.ROOT.transform;
		smoke.sampleName = "puff";
		smoke.windForce = 400;
		smoke.generateTime = 0.5f;
		smoke.stateSwitchMessage = "WIND";
		// With a puff every 0.5 seconds, 1.1 seconds gives three, and the first child is furthest
		// along x in the wind.
		Run(1.1f);
		ObjectCloudSample[] samples = smoke.GetComponentsInChildren<ObjectCloudSample>();
		Assert.Equal(3, samples.Length);
		Assert.True(samples[0].transform.localPosition.x > samples[1].transform.localPosition.x);
		float scale = samples[0].transform.localScale.x;
		// WIND makes the puffs grow. Within 2.5 seconds all of them are gone and none are made. A
		// second WIND starts the smoke again, giving one puff within 0.1 seconds.
		World.Say("WIND");
		Assert.True(samples[0].transform.localScale.x > scale);
		Run(2.5f);
		Assert.Empty(smoke.GetComponentsInChildren<ObjectCloudSample>());
		World.Say("WIND");
		Run(0.1f);
		Assert.Single(smoke.GetComponentsInChildren<ObjectCloudSample>());
	}

	[Fact]
	public void ObjectLocalizedShowsThePictureOfTheLanguageOnceVisible()
	{
		World.Level(27);
		// The picture follows the language only while the renderer is on. Russian chosen while
		// hidden changes nothing until the sign is shown and a frame runs. While it is visible, a
		// language message changes the picture at once.
		SpriteTextureMap2D sign = World.Put<ObjectLocalized>("button-menu", 0).GetComponent<SpriteTextureMap2D>();
		Host.Frame();
		Assert.Equal("button-menu.png", sign.getPictureName());
		sign.renderer.enabled = false;
		World.Say("RUSSIAN");
		Assert.Equal("button-menu.png", sign.getPictureName());
		sign.renderer.enabled = true;
		Host.Frame();
		Assert.Equal("button-menu-ru.png", sign.getPictureName());
		World.Say("ENGLISH");
		Assert.Equal("button-menu.png", sign.getPictureName());
		World.Say("RUSSIAN");
		Assert.Equal("button-menu-ru.png", sign.getPictureName());
	}
}
