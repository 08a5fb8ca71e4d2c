/*
 * Tests the launcher's keyboard shortcuts, its idle return to the home and its scene change
 * sequence, each on a fresh App.Start.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LauncherTests
{
	[Fact]
	public void KeysSwitchInputDebugScreenshotAndQuit()
	{
		App.Start();
		TelverioLauncher lLauncher = TelverioLauncher.Instance;
		// The first T press leaves touch mode: mouse sensitivity and a visible cursor. The second
		// brings back screen sensitivity and hides the cursor.
		Program.Input.Key(KeyCode.T);
		Assert.False(lLauncher.isTouchScreen);
		Assert.Equal(lLauncher.SensitivityMouse, lLauncher.Sensitivity);
		Assert.True(Screen.showCursor);
		Program.Input.Key(KeyCode.T);
		Assert.True(lLauncher.isTouchScreen);
		Assert.Equal(lLauncher.SensitivityScreen, lLauncher.Sensitivity);
		Assert.False(Screen.showCursor);

		Program.Input.Key(KeyCode.D);
		Assert.True(lLauncher.debugTelverio);

		// The screenshot is deleted before H so a leftover file can't pass the check, and deleted
		// again afterwards.
		File.Delete("Screenshot_1.png");
		Program.Input.Key(KeyCode.H);
		Assert.True(File.Exists("Screenshot_1.png"));
		File.Delete("Screenshot_1.png");

		Assert.False(App.Logged("Application.Quit"));
		Program.Input.Key(KeyCode.Escape);
		Assert.True(App.Logged("Application.Quit"));
	}

	[Fact]
	public void TimerGoesBackHomeWithoutClicks()
	{
		App.Start();
		TelverioLauncher lLauncher = TelverioLauncher.Instance;
		lLauncher.HomeAutoReturn = 3;
		// With a 3 s timeout reset just before the switch, Fenetre holds at 2 s and Home is back
		// by 4.5 s.
		lLauncher.resetTimer();
		lLauncher.DisplayScene("Fenetre");
		Host.Wait(2);
		Assert.Equal("Fenetre", Application.loadedLevelName);
		Host.Wait(2.5f);
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void SceneChangeClosesPopupAndStacksThenPassesThroughLoadScene()
	{
		App.Start();
		TelverioLauncher lLauncher = TelverioLauncher.Instance;
		// Asking for the Home scene already shown leaves NextScene null after a second.
		lLauncher.DisplayScene("Home");
		Host.Wait(1);
		Assert.Null(lLauncher.NextScene);

		lLauncher.ActivePopup = true;
		lLauncher.MenuBar.OpenStack();
		Host.Wait(1);
		// The change closes the popup and locks navigation at once. Home stays for 0.4 s, then
		// LoadScene lasts one frame before Fenetre, and the stack opened earlier has its private
		// mAnimClose flag set.
		lLauncher.DisplayScene("Fenetre");
		Assert.False(lLauncher.ActivePopup);
		Assert.True(lLauncher.LockNavigation);
		Host.Wait(0.4f);
		Assert.Equal("Home", Application.loadedLevelName);
		string lLevel = "Home";
		while (lLevel == "Home")
		{
			Host.Frame();
			lLevel = Application.loadedLevelName;
		}
		Assert.Equal("LoadScene", lLevel);
		Host.Frame();
		Assert.Equal("Fenetre", Application.loadedLevelName);
		Assert.True((bool)typeof(StackGUI).GetField("mAnimClose", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lLauncher.MenuBar.MaisonStack));
	}
}
