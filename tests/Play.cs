/*
 * Helpers the tests share to drive levels as the program does. Load seeds Random and clears the
 * quit flag before building a level. Frames runs 0.05 s frames with keys held and returns what
 * they printed. Tests run one at a time because Engine, Time and Random hold static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the levels through the example's own builders, as the program does.
static class Play
{
	static Play() => Levels.Register();

	public static void Load(string level, int seed = 1)
	{
		UnityEngine.Random.seed = seed;
		Engine.quit = false;
		Engine.Load(level);
	}

	public static string Frames(int count, params KeyCode[] keys)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			for (int i = 0; i < count; i++)
			{
				Engine.Step(0.05f, keys);
			}
		}
		finally
		{
			// Restored in finally, so a script that throws does not leave the console captured.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static GameObject Player => GameObject.Find("First Person Controller");

	public static string Move(float x, float y, float z)
	{
		Player.transform.position = new Vector3(x, y, z);
		return Frames(1);
	}

	public static GameObject[] Held(GameObject sceneHolder) => sceneHolder.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

	public static bool Live(GameObject gameObject) => Engine.objects.Contains(gameObject);

	// The first seed whose first room spawns a number of enemies that fits.
	public static gameLogic GameLevel(Func<GameObject[], bool> fits)
	{
		// Loops until some seed fits, so a test's condition must be reachable.
		for (int seed = 1; ; seed++)
		{
			Load("GameLevel", seed);
			Frames(1);
			var game = Player.GetComponent<gameLogic>();
			if (fits(Held(game.sceneHolder)))
			{
				return game;
			}
		}
	}
}
