using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, ad stand-ins and PlayerPrefs, loads the example's start
/// scene and drives it as the command loop does; it fails on any error logged that it does not
/// expect.
/// </summary>
public abstract class GameTest : IDisposable {
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest() {
		Engine.Reset();
		Console.SetOut(output);
		Scenes.Register();
		Engine.Load("start");
		Play("wait 0.1");
	}

	protected static void Play(params string[] commands) {
		foreach (string command in commands) {
			Commands.Execute(command);
		}
	}

	/// <summary>
	/// What was printed since the last call.
	/// </summary>
	protected string Printed() {
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	protected static GameObject Obj(string name) {
		return Engine.FindAny(name);
	}

	protected static bool Shown(string name) {
		return Obj(name).activeInHierarchy;
	}

	protected static string TextOf(string name) {
		return Obj(name).GetComponent<Text>().text;
	}

	protected void ExpectError(string error) {
		Assert.Contains(error, Engine.Errors);
		Engine.Errors.Remove(error);
	}

	public void Dispose() {
		Console.SetOut(console);
		Assert.Empty(Engine.Errors);
	}
}
