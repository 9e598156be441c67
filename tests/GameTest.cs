using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, ad stand-ins and PlayerPrefs, and fails on any error
/// logged that it does not expect.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest() {
		Engine.Reset();
		Console.SetOut(output);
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
