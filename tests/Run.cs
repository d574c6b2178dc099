using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app afresh at a scene, with a save of the given lines ("key\tvalue"), and drives it by
/// the host's commands.
/// </summary>
static class Run
{
	static int count;

	public static string Prefs;

	public static void Start(int level = 1, string save = "", int seed = 1)
	{
		Prefs = Path.Combine(Path.GetTempPath(), "runner-" + Environment.ProcessId + "-" + count++ + ".txt");
		File.WriteAllText(Prefs, save);
		Host.Start(Prefs, seed, level);
	}

	public static void Do(params string[] commands)
	{
		foreach(string command in commands)
			Host.Do(command);
	}

	/// What the game prints while the commands run.
	public static string Output(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Do(commands);
		Console.SetOut(console);
		return output.ToString();
	}

	public static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
