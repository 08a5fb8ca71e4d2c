/*
 * Checks the two bottom corner zones of the launcher. Hovering at the right shows a quit button
 * and hovering at the left shows a debug switch, each after a delay between 1.9 and 2.1 s; the
 * button hides again after the same delay away from the zone or on a click elsewhere. Shown looks
 * for a drawn "Button" whose rect holds the point, turning input y (origin bottom left) into GUI y
 * on a 768-high screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuitDebugTests
{
	static bool Shown(float pX, float pY)
	{
		return Host.Drawn.Any(d => d.Kind == "Button" && d.Rect.Contains(new Vector2(pX, 768 - pY)));
	}

	static void Hover(float pX, float pY)
	{
		Program.Input.Move(pX, pY);
		// 2.1 s is just past the delay that the Theory brackets between 1.9 and 2.1 s.
		Host.Wait(2.1f);
	}

	[Fact]
	public void HoveringTheCornerShowsTheQuitButtonAndItsClickQuits()
	{
		App.Start();
		Hover(1000, 740);
		Program.Input.Click(1000, 740);
		Assert.True(App.Logged("Application.Quit"));
	}

	[Fact]
	public void DebugZoneButtonSwitchesDebugWhereTheQuitButtonAlwaysShows()
	{
		App.Start();
		Hover(30, 740);
		Program.Input.Click(30, 740);
		Host.Frame();
		Assert.True(TelverioLauncher.Instance.debugTelverio);
		Assert.True(Shown(1000, 740));
		Program.Input.Click(30, 740);
		Host.Frame();
		Assert.False(TelverioLauncher.Instance.debugTelverio);
		Assert.False(Shown(1000, 740));
	}

	[Theory]
	[InlineData(1000, 740)] // quit zone
	[InlineData(30, 740)] // debug zone
	public void ButtonShowsAfterTheDelayInTheZoneAndHidesAfterTheDelayAwayOrAClickElsewhere(float pX, float pY)
	{
		App.Start();
		Program.Input.Move(pX, pY);
		Host.Wait(1.9f);
		Assert.False(Shown(pX, pY));
		Host.Wait(0.2f);
		Assert.True(Shown(pX, pY));
		Program.Input.Move(500, 400);
		Host.Wait(1.9f);
		Assert.True(Shown(pX, pY));
		Host.Wait(0.2f);
		Assert.False(Shown(pX, pY));
		Hover(pX, pY);
		Program.Input.Click(500, 400);
		Assert.False(Shown(pX, pY));
	}
}
