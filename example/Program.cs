// The example does Unity's part: it builds the scene, runs the frames and delivers typed clicks as messages.
// Usage: dotnet run --project example [data-server port, default 8080]
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	static void Main (string[] args)
	{
		Scene.Build ("PlayerPrefs.txt", args.Length > 0 ? int.Parse (args[0]) : 8080);
		Host.Run (1);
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
				else if (w[0] == "wait" && w.Length == 2) Host.Run (float.Parse (w[1], CultureInfo.InvariantCulture));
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
}
