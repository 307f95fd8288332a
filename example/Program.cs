// The host's part: registers the level builders, loads the first level, and runs frames of 0.05 s
// from commands typed on standard input, printing a short status after each.
using System;
using System.Linq;
using UnityEngine;

// Builders must be registered before Load; a name with no builder only prints a message and leaves
// the scene empty.
Levels.Register();
if (args.Length > 1)
{
	// An optional second argument seeds UnityEngine.Random, so the scripts' random choices repeat
	// from run to run.
	UnityEngine.Random.seed = int.Parse(args[1]);
}
Engine.Load(args.Length > 0 ? args[0] : "Title");
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	switch (words.FirstOrDefault())
	{
		case "space":
			Engine.Step(0.05f, KeyCode.Space);
			break;
		case "escape":
			Engine.Step(0.05f, KeyCode.Escape);
			break;
		case "f1":
			Engine.Step(0.05f, KeyCode.F1);
			break;
		case "wait":
			// wait rounds seconds to whole 0.05 s frames: wait 1.02 gives 20.4, which rounds to 20
			// frames. It stops early once a script quits.
			for (int frames = (int)Math.Round(double.Parse(words[1]) / 0.05); frames > 0 && !Engine.quit; frames--)
			{
				Engine.Step(0.05f);
			}
			break;
		case "move":
			// move sets the player's position directly, then runs one frame so triggers at the new
			// place are met.
			GameObject.Find("First Person Controller").transform.position = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
			Engine.Step(0.05f);
			break;
		case "quit":
			return;
		default:
			Console.WriteLine("commands: space, escape, f1, wait SECONDS, move X Y Z, quit");
			// Unknown or empty lines skip the status print.
			continue;
	}
	Status();
}

static void Status()
{
	Console.WriteLine($"level {Application.loadedLevelName}, time {Time.time:0.00}");
	// Lists clones and objects that carry a script from the game's assembly; objects with only
	// engine components are left out.
	var scripted = Engine.objects.Where(g => g.name.EndsWith("(Clone)") || g.GetComponents<MonoBehaviour>().Any(s => s.GetType().Assembly == typeof(gameLogic).Assembly));
	foreach (var group in scripted.GroupBy(g => g.name))
	{
		// Several objects sharing a name are shown as a count rather than one by one.
		if (group.Count() > 1)
		{
			Console.WriteLine($"  {group.Key} x{group.Count()}");
			continue;
		}
		// Takes a field named health, public or not, from the first script that has one; if no
		// script has one, nothing is printed.
		var health = group.First().GetComponents<MonoBehaviour>().Select(s => s.GetType().GetField("health", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(s)).FirstOrDefault(h => h != null);
		Console.WriteLine($"  {group.Key} {group.First().transform.position}" + (health == null ? "" : $" health {health}"));
	}
	if (Camera.main != null)
	{
		Console.WriteLine($"  camera {Camera.main.transform.position}");
	}
	foreach (var text in Engine.objects.SelectMany(g => g.GetComponents<GUIText>()))
	{
		Console.WriteLine($"  text \"{text.text}\"");
	}
	var bars = Engine.objects.SelectMany(g => g.GetComponents<GUITexture>()).ToList();
	if (bars.Count > 0)
	{
		Console.WriteLine($"  health bars shown {bars.Count(b => b.enabled)} of {bars.Count}");
	}
	foreach (var scroller in Engine.objects.SelectMany(g => g.GetComponents<animateUVs>()))
	{
		var offset = scroller.renderer.material.GetTextureOffset("_MainTex");
		Console.WriteLine($"  {scroller.name} offset u {offset.x:0.00} v {offset.y:0.00}");
	}
}
