// The example does Unity's part: it builds the scene, runs the frames and delivers typed clicks as messages.
// Usage: dotnet run --project example [data-server port, default 8080]
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main (string[] args)
	{
		Scene.Build ("PlayerPrefs.txt", args.Length > 0 ? int.Parse (args[0]) : 8080);
		Wait (1);
		Console.WriteLine ("commands: <object> <message> [argument] | wait <seconds> | show");
		Console.Write ("> ");
		string line;
		while ((line = Console.ReadLine ()) != null)
		{
			string[] w = line.Split (new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (w.Length == 0) { }
				else if (w[0] == "show") Scene.Show ();
				else if (w[0] == "wait" && w.Length == 2) Wait (float.Parse (w[1], CultureInfo.InvariantCulture));
				else if (w.Length >= 2) Scene.Send (w[0], w[1], w.Length > 2 ? w[2] : null);
				else Console.WriteLine ("?");
			}
			catch (Exception e)
			{
				Console.WriteLine ("Error: " + e.Message);
			}
			Console.Write ("> ");
		}
		Host.Quit ();
	}

	// Game time at 60 frames a second, paced to the clock as Unity's player is, so that the data server's answers arrive in time.
	static void Wait (float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew ();
		for (int i = 1; i <= Math.Round (seconds * 60); i++)
		{
			Host.Frame (1 / 60f);
			int ahead = (int) (i * 1000 / 60 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep (ahead);
		}
	}
}
