using System.IO;
using UnityEngine;
using Xunit;

public class LauncherTests
{
	private static void Key(KeyCode pKey)
	{
		Host.PressKey(pKey);
		Host.Frames(2);
	}

	[Fact]
	public void KeysSwitchInputDebugScreenshotAndQuit()
	{
		App.Start();
		TelverioLauncher lLauncher = TelverioLauncher.Instance;
		Key(KeyCode.T);
		Assert.False(lLauncher.isTouchScreen);
		Assert.Equal(lLauncher.SensitivityMouse, lLauncher.Sensitivity);
		Assert.True(Screen.showCursor);
		Key(KeyCode.T);
		Assert.True(lLauncher.isTouchScreen);
		Assert.Equal(lLauncher.SensitivityScreen, lLauncher.Sensitivity);
		Assert.False(Screen.showCursor);

		Key(KeyCode.D);
		Assert.True(lLauncher.debugTelverio);

		File.Delete("Screenshot_1.png");
		Key(KeyCode.H);
		Assert.True(File.Exists("Screenshot_1.png"));
		File.Delete("Screenshot_1.png");

		Assert.False(App.Logged("Application.Quit"));
		Key(KeyCode.Escape);
		Assert.True(App.Logged("Application.Quit"));
	}
}
