using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the application with the example's own scenes, as `dotnet run --project example` does
/// </summary>
public static class App
{
	/// <summary>
	/// A fresh engine, the device set up, the scenes registered, the launcher started and run for that long
	/// </summary>
	public static void Start(string pLanguage = null, string pPlatform = null, float pWait = 1f, System.Action pSetUp = null, string pDevice = null)
	{
		Host.Reset();
		// Runs after Reset, which would undo its settings, and before the scenes are set up and
		// started, so they already see them.
		if (pSetUp != null)
			pSetUp();
		Scenes.Setup(pLanguage, pPlatform, pDevice);
		Host.Start(Scenes.Launcher);
		// At 0.02 s a frame, the default 1 s runs 50 frames.
		Host.Wait(pWait);
	}

	/// <summary>
	/// Whether a log line holds the text
	/// </summary>
	public static bool Logged(string pText)
	{
		return Host.Log.Any(l => l.Contains(pText));
	}

	/// <summary>
	/// The log's errors and exceptions
	/// </summary>
	public static string[] Errors()
	{
		return Host.Log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")).ToArray();
	}
}
