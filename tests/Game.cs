// What every test shares: the game started as the example starts it, on a PlayerPrefs file of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	/// <summary>
	/// Each test object gets its own prefs file, so saved state never carries from one test to the
	/// next.
	/// </summary>
	protected readonly string prefs = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".prefs");

	/// <summary>
	/// Every test begins with the scene built and its first second already run.
	/// </summary>
	protected Game () { Start (); }

	// Builds the scene and runs its first second; the data-server port defaults to one where nothing listens.
	protected void Start (int port = 9)
	{
		Scene.Build (prefs, port);
		Host.Run (1);
	}

	protected static void Send (string target, string message, string arg = null) { Scene.Send (target, message, arg); }

	protected static void Wait (float seconds) { Host.Run (seconds); }

	protected static string Text (string path) { return Scene.Text (path); }

	protected static bool Active (string path) { return Scene.Active (path); }

	// What the ad and billing stand-ins log while the action runs.
	protected static string Log (Action action)
	{
		// Console.Out is put back even if the action throws, so later output is not captured.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try { action (); } finally { Console.SetOut (console); }
		return log.ToString ();
	}

	public void Dispose () { File.Delete (prefs); }
}
