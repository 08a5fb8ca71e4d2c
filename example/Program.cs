using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host: starts the application as Unity would (launcher scene first), plays the device's
/// input read from standard input, and prints the log and, on request, what is on screen
/// </summary>
public static class Program
{
	public static int Main(string[] pArgs)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string lLanguage = null;
		string lPlatform = null;
		string lDevice = null;
		for (int i = 0; i + 1 < pArgs.Length; i += 2)
		{
			if (pArgs[i] == "--language")
				lLanguage = pArgs[i + 1];
			else if (pArgs[i] == "--platform")
				lPlatform = pArgs[i + 1];
			else if (pArgs[i] == "--device")
				lDevice = pArgs[i + 1];
		}

		Host.Reset();
		Host.Echo = true;
		Scenes.Setup(lLanguage, lPlatform, lDevice);
		Host.Start(Scenes.Launcher);

		string lLine;
		while ((lLine = Console.ReadLine()) != null)
		{
			string[] lWords = lLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (lWords.Length == 0 || lWords[0].StartsWith("#"))
				continue;
			if (lWords[0] == "quit")
				break;
			Console.WriteLine("> " + lLine.Trim());
			try
			{
				Run(lWords);
			}
			catch (Exception lException)
			{
				Console.WriteLine("command failed: " + lException.Message);
			}
		}
		return 0;
	}

	/// <summary>
	/// Runs one command of standard input
	/// </summary>
	public static void Run(string[] pWords)
	{
		switch (pWords[0])
		{
		case "wait":
			Host.Wait(Number(pWords[1]));
			break;
		case "frames":
			Host.Frames(int.Parse(pWords[1]));
			break;
		case "move":
			Input.Move(Number(pWords[1]), Number(pWords[2]));
			break;
		case "click":
			Input.Click(Number(pWords[1]), Number(pWords[2]));
			break;
		case "drag":
			Input.Drag(Number(pWords[1]), Number(pWords[2]), Number(pWords[3]), Number(pWords[4]));
			break;
		case "key":
			Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), pWords[1], true));
			break;
		case "screen":
			Console.Write(Scenes.Describe());
			break;
		default:
			Console.WriteLine("unknown command: " + pWords[0]);
			break;
		}
	}

	private static float Number(string pText)
	{
		return float.Parse(pText, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The input a mouse, or on the iPhone player a touch screen, gives
	/// </summary>
	public static class Input
	{
		/// <summary>
		/// Mouse to the screen point (pixels, origin bottom left)
		/// </summary>
		public static void Move(float pX, float pY)
		{
			Host.MousePosition = new Vector3(pX, pY, 0);
			Host.Frame();
		}

		/// <summary>
		/// A key pressed for one frame, released the next
		/// </summary>
		public static void Key(KeyCode pKey)
		{
			Host.PressKey(pKey);
			Host.Frames(2);
		}

		/// <summary>
		/// Press there one frame, release the next
		/// </summary>
		public static void Click(float pX, float pY)
		{
			Drag(pX, pY, pX, pY, 0);
		}

		/// <summary>
		/// Press at the first point, move to the second over the steps, release
		/// </summary>
		public static void Drag(float pX1, float pY1, float pX2, float pY2, int pSteps = 10)
		{
			Vector2 lLast = new Vector2(pX1, pY1);
			Host.MousePosition = new Vector3(pX1, pY1, 0);
			Host.MouseButton = true;
			Touch(lLast, Vector2.zero, TouchPhase.Began);
			Host.Frame();
			for (int i = 1; i <= pSteps; i++)
			{
				Vector2 lPoint = new Vector2(pX1 + (pX2 - pX1) * i / pSteps, pY1 + (pY2 - pY1) * i / pSteps);
				Host.MousePosition = new Vector3(lPoint.x, lPoint.y, 0);
				Touch(lPoint, lPoint - lLast, TouchPhase.Moved);
				lLast = lPoint;
				Host.Frame();
			}
			Host.MouseButton = false;
			Touch(lLast, Vector2.zero, TouchPhase.Ended);
			Host.Frame();
			Host.Touches = null;
		}

		private static void Touch(Vector2 pPosition, Vector2 pDelta, TouchPhase pPhase)
		{
			if (Host.Platform != RuntimePlatform.IPhonePlayer)
				return;
			Touch lTouch = new Touch();
			lTouch.position = pPosition;
			lTouch.deltaPosition = pDelta;
			lTouch.phase = pPhase;
			Host.Touches = new Touch[] { lTouch };
		}
	}
}
