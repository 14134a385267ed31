// Stand-in for the engine's player (not its code): runs scene 0 or the one named on typed commands.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads a scene, then reads console lines to click, set axes, run time, or print texts or
/// positions until quitting or input ends.
/// </summary>
public static class Host
{
	public static void Boot(string scene = null)
	{
		SceneManager.buildList = Scenes.list;
		SceneManager.LoadScene(scene ?? Scenes.list[0].name);
		Engine.Frame();
	}

	public static void Main(string[] args)
	{
		Boot(args.Length > 0 ? args[0] : null);
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) {
			var words = line.Trim().Split(' ', 2);
			var arg = words.Length > 1 ? words[1] : "";
			switch (words[0]) {
				case "click": Engine.Click(arg); break;
				case "axis":
					var axis = arg.Split(' ');
					Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
					break;
				case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "show":
					Console.WriteLine("Scene: " + SceneManager.activeScene);
					foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine($"{t.name}: {t.text}");
					break;
				case "where":
					foreach (var g in Engine.Find(arg)) Console.WriteLine($"{g.name}: {g.transform.position} {g.transform.eulerAngles}");
					break;
				case "quit": return;
			}
		}
	}
}
