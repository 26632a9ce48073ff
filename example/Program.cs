// The start: does the host's part that the Unity player plays for this game, on the engine stand-in
// (stubs/UnityEngine), and no more. It sets the Resources folder, registers the scene loader, loads scene 0
// and runs frames, while a player taps each target, waits for the result page, taps MORE, plays level 1
// the same way and presses Escape. The game's log goes to standard output.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Resources.folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		Application.sceneLoader = Scene;
		Application.LoadLevel(0);
		Host.Frame();
		Play();
		Tap(((TouchObject[])UnityEngine.Object.FindObjectsOfType(typeof(TouchObject))).First(t => t.onTapMessage == "MORE").transform.position);
		Play();
		Input.keysDown.Add(KeyCode.Escape);
		Host.Frame();
	}

	// Scene n, as the engine would load it: a Main Camera, a GAME of level n and three CRASH targets under it.
	public static void Scene(int level)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera2D>();
		cam.transform.position = new Vector3(0, 0, -100);

		GameObject game = new GameObject("GAME");
		game.AddComponent<GAME>().level = level;

		for (int i = 0; i < 3; i++)
		{
			GameObject target = ResourceManager.createSprite("interface", "num-" + (i + 1));
			target.name = "TARGET-" + (i + 1);
			target.tag = "CRASH";
			target.AddComponent<BoxCollider>();
			ObjectExplosionSprite crash = target.AddComponent<ObjectExplosionSprite>();
			crash.onTapMessage = "CRASH";
			crash.pieceName = "num-";
			crash.pieceNFrom = 0;
			crash.pieceNTo = 9;
			crash.pieceNumber = 5;
			target.transform.position = new Vector3(-300 + 300 * i, -100, 0);
			target.transform.parent = game.transform;
		}
	}

	// Taps each target once the level has started, then waits until the camera shows the result page.
	public static void Play()
	{
		foreach (GameObject target in GameObject.FindGameObjectsWithTag("CRASH"))
		{
			Host.FramesUntil(() => !target.GetComponent<TouchObject>().isFrozen());
			Tap(target.transform.position);
		}
		if (Host.FramesUntil(() => (Vector2)Camera.main.transform.position == (Vector2)PUBLIC.pageResult.transform.position))
			Debug.Log("The player sees the result page of level " + PUBLIC.game.level);
	}

	// The mouse over that place of the world, its button down for one frame and up the next.
	public static void Tap(Vector3 place)
	{
		Vector3 cam = Camera.main.transform.position;
		float zoom = Mathf.Max(1f, Camera.main.orthographicSize * 2f / Screen.height);
		Input.mousePosition = new Vector3((place.x - cam.x) / zoom + Screen.width / 2, (place.y - cam.y) / zoom + Screen.height / 2, 0);
		Input.mouseButton = true;
		Host.Frame();
		Input.mouseButton = false;
		Host.Frame();
	}
}
