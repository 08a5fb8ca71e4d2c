/*
 * Checks the launcher's visual and audio effects after App.Start. These are the dB meter's bars
 * fed by a fake spectrum in Host.Spectrum, the volume slider and headphone widget, the home's sun
 * and clouds, iPhone screen scaling, the fps label, the saved-language log line and the LoadScene
 * transition quad. Drawn GUI calls are read from Host.Drawn and mesh vertices from Host.Quads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	static bool Slider()
	{
		return Host.Drawn.Any(d => d.Kind == "VerticalSlider");
	}

	[Fact]
	public void MeterVolumeAndHeadphoneShowInTheBar()
	{
		App.Start();
		Host.Spectrum = new float[] { 0.05f };
		TelverioLauncher.Instance.MenuBar.Mode = iPadMenuBarGUI.DisplayMode.CATALOG;
		Host.Frame();
		// Four leading vertices plus four for each of 18 bars. With a single 0.05 value the first
		// bar (vertices 4 and 5) has height while the second (8 and 9) stays flat.
		Assert.Equal(4 + 18 * 4, Host.Quads.Count);
		Assert.True(Host.Quads[5].y > Host.Quads[4].y && Host.Quads[9].y == Host.Quads[8].y);
		Texture lTexture = GameObject.Find("dBMeterCamera").GetComponent<Camera>().targetTexture;
		Assert.Contains(Host.Drawn, d => d.Kind == "Label" && d.Texture != null && d.Texture == lTexture);

		// Hovering (20, 54) brings up the volume slider, and a click at (20, 150) sets the
		// listener volume to about 0.5, checked to one decimal.
		Program.Input.Move(20, 54);
		Program.Input.Click(20, 150);
		Assert.Equal(0.5f, AudioListener.volume, 1);

		CasqueGUI lCasque = (CasqueGUI)UnityEngine.Object.FindObjectOfType(typeof(CasqueGUI));
		// Takes the headphone's Rotate and left-arrow drawings; one frame later the first one's x
		// and the second one's value have both changed.
		Func<Host.Drawing[]> lCasqueDrawn = () => Host.Drawn.Where(d => d.Kind == "Rotate" || d.Texture == lCasque.arrowLeftTex).ToArray();
		Host.Drawing[] lBefore = lCasqueDrawn();
		Host.Frame();
		Assert.NotEqual(lBefore[0].Rect.x, lCasqueDrawn()[0].Rect.x);
		Assert.NotEqual(lBefore[1].Value, lCasqueDrawn()[1].Value);
	}

	[Fact]
	public void BarsFollowTheSpectrumUpToTheirCap()
	{
		App.Start();
		Host.Spectrum = Enumerable.Range(0, 64).Select(i => i < 9 ? 0.001f * i : 1f).ToArray();
		Host.Frame();
		dBMeter lMeter = (dBMeter)UnityEngine.Object.FindObjectOfType(typeof(dBMeter));
		List<float> lCapped = new List<float>();
		for (int i = 0; i < 18; i++)
		{
			// Turns bar i's vertex gap back into spectrum units. The expected value is spectrum ×
			// e^(i/4) × 10, so bar 4 gives 0.004 × e × 10 ≈ 0.109.
			float lHeight = (Host.Quads[4 * i + 5].y - Host.Quads[4 * i + 4].y) * lMeter.screenSize.y / lMeter.height;
			float lExpected = Host.Spectrum[i] * (float)Math.Exp(i / 4.0) * 10;
			if (lExpected > 0.8f)
				lCapped.Add(lHeight);
			else
				Assert.Equal(lExpected, lHeight, 3);
		}
		// Bars expected above 0.8, from bar 9 on where the spectrum is 1, must land between 0.8
		// and 1.
		Assert.All(lCapped, h => Assert.InRange(h, 0.8f, 1f));
		Assert.True(lCapped.Distinct().Count() > 1); // drawn at random over 0.8, not clamped to 1
	}

	[Theory]
	[InlineData(20, 150, true)] // on the slider: kept
	[InlineData(500, 400, false)] // away: hidden
	public void VolumeSliderHidesASecondAfterThePointerLeaves(float pX, float pY, bool pKept)
	{
		App.Start();
		// Hovering (20, 54) opens the slider. At 0.96 s after moving it still shows, and 0.06 s
		// later it is hidden unless the pointer rests on it.
		Program.Input.Move(20, 54);
		Program.Input.Move(pX, pY);
		Host.Wait(0.96f);
		Assert.True(Slider());
		Host.Wait(0.06f);
		Assert.Equal(pKept, Slider());
	}

	[Fact]
	public void SunLooksAtTheHouseAndCloudsLoop()
	{
		App.Start();
		Transform lSun = GameObject.Find("Sun").transform;
		// The sun's forward axis must point at the house to a dot product above 0.9999. The cloud
		// must stay within -5.05 to 7 on x and, at least once in 700 frames, jump to a larger x as
		// it loops.
		Assert.True(Vector3.Dot(lSun.forward, (GameObject.Find("HouseButton").transform.position - lSun.position).normalized) > 0.9999f);
		Transform lCloud = GameObject.Find("Cloud1").transform;
		bool lLooped = false;
		for (int i = 0; i < 700; i++)
		{
			float lX = lCloud.position.x;
			Host.Frame();
			lLooped |= lCloud.position.x > lX;
			Assert.InRange(lCloud.position.x, -5.05f, 7f);
		}
		Assert.True(lLooped);
	}

	[Theory]
	[InlineData("iPhone", true)] // 960x640
	[InlineData("iPad", false)] // 1024x768
	public void IPhoneScalingAppliesOnThreeByTwoScreensOnly(string pDevice, bool pScaled)
	{
		App.Start(pDevice: pDevice);
		// On the 3:2 iPhone screen the camera keeps 90% of the height with 5% bands at top and
		// bottom, and the house button shrinks to 2.6 and rises to -0.2.
		Assert.Equal(pScaled ? new Rect(0, 0.05f, 1, 0.9f) : new Rect(0, 0, 1, 1), Camera.main.rect);
		Assert.Equal(pScaled ? 2.6f : 3f, GameObject.Find("HouseButton").transform.localScale.x);
		Assert.Equal(pScaled ? -0.2f : -0.5f, GameObject.Find("HouseButton").transform.position.y);
	}

	[Fact]
	public void FpsShowsWithD()
	{
		App.Start();
		Assert.DoesNotContain(Host.Drawn, d => d.Kind == "LayoutLabel");
		Program.Input.Key(KeyCode.D);
		Assert.Contains(Host.Drawn, d => d.Kind == "LayoutLabel" && d.Text.EndsWith(" fps"));
	}

	[Theory]
	[InlineData("fr", "Launch local version")]
	[InlineData("en", "Launch english version")]
	[InlineData("", " => english version")]
	public void ChooseLanguageLogsTheVersionForTheSavedLanguage(string pSaved, string pVersion)
	{
		// The hook runs after Host.Reset and before the scenes are set up, so the launcher reads
		// the saved language at start; an empty value logs the English version line.
		App.Start(pSetUp: () => PlayerPrefs.SetString("unity_lang", pSaved));
		Assert.True(App.Logged(pVersion));
	}

	[Fact]
	public void LoadSceneDrawsTheTransitionQuad()
	{
		App.Start();
		TelverioLauncher.Instance.DisplayScene("Cloison");
		// Steps at most 200 frames until LoadScene is loaded, then draws one more so its quad with
		// vertex (1, 1, 0) is present.
		for (int i = 0; i < 200 && Application.loadedLevelName != "LoadScene"; i++)
			Host.Frame();
		Host.Frame();
		Assert.Contains(new Vector3(1, 1, 0), Host.Quads);
	}
}
