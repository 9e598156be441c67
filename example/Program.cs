using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The program's start: loads the start scene, then runs the game from typed commands. An optional
/// argument names the PlayerPrefs file, read at start and written at the end.
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		Scenes.Register();
		if (args.Length > 0 && File.Exists(args[0])) {
			PlayerPrefs.Load(File.ReadAllLines(args[0]));
		}
		Engine.Load("start");
		string line;
		while ((line = Console.ReadLine()) != null && Commands.Execute(line)) {
		}
		if (args.Length > 0) {
			File.WriteAllLines(args[0], PlayerPrefs.Lines());
		}
	}
}
