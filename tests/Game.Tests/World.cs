using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The one scene helper: an empty scene with the game's own static state back at its start, the example's
// scene of a level, messages to ROOT and what the sprites show.
static class World
{
	public static readonly List<int> loaded = new List<int>();

	public static void Empty()
	{
		Host.Reset();
		loaded.Clear();
		Application.sceneLoader = n => { loaded.Add(n); Program.Scene(n); };
		PUBLIC.language = "ENGLISH";
		PUBLIC.levelPrevious = 0;
		PUBLIC.arrowLeftTouched = PUBLIC.arrowRightTouched = false;
	}

	// The example's scene of that level, run until its GAME has gone.
	public static GAME Level(int level)
	{
		Empty();
		Program.Scene(level);
		Host.Frame();
		Assert.True(Host.FramesUntil(() => !Target(0).isFrozen()));
		return PUBLIC.game;
	}

	// A sprite with a BoxCollider under ROOT at (x, y), given a T.
	public static T Put<T>(string picture, float x, float y = 200) where T : Component
	{
		GameObject obj = ResourceManager.createSprite("interface", picture);
		obj.AddComponent<BoxCollider>();
		obj.transform.position = new Vector3(x, y, 0);
		obj.transform.parent = PUBLIC.ROOT.transform;
		return obj.AddComponent<T>();
	}

	public static TouchObject Target(int i) { return GameObject.FindGameObjectsWithTag("CRASH")[i].GetComponent<TouchObject>(); }

	public static TouchObject Button(string message)
	{
		return ((TouchObject[])GameObject.FindObjectsOfType(typeof(TouchObject))).First(t => t.onTapMessage == message);
	}

	// The picture of the stars on the result page.
	public static string Stars()
	{
		return PUBLIC.pageResult.GetComponentsInChildren<SpriteTextureMap2D>().Select(s => s.getPictureName()).Single(p => p.StartsWith("stars-"));
	}

	// A tap at (x, y) in the world; what it logged.
	public static string Tap(float x, float y = 200)
	{
		return Output(() => Program.Tap(new Vector3(x, y, 0)));
	}

	public static void Say(string message)
	{
		PUBLIC.ROOT.transform.SendMessage("MessageManager", message);
		Host.Frame();
	}

	// The pictures under obj from left to right, each by what follows its last hyphen: "num-4.png" gives "4".
	public static string Shown(UnityEngine.Object obj)
	{
		GameObject tree = obj as GameObject ?? ((Component)obj).gameObject;
		return string.Concat(tree.GetComponentsInChildren<SpriteTextureMap2D>().OrderBy(s => s.transform.position.x)
			.Select(s => s.getPictureName().Split('.')[0]).Select(p => p.Substring(p.LastIndexOf('-') + 1)));
	}

	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
