/*
 * Covers start-up. The launcher takes its language from the argument or the system language, reads
 * the configuration and loads Home; the configuration XML survives being saved and loaded again
 * through a temporary file; and the main camera fits a 1024x768 ratio into other screen sizes.
 * Host.Reset comes first wherever objects are built directly rather than through App.Start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LauncherReadsConfigurationAndLoadsHome()
	{
		App.Start("It");
		Assert.Equal("It", TelverioLauncher.Instance.CurrentLanguage);
		// These log lines show which catalog and scenario the launcher read from the
		// configuration.
		Assert.True(App.Logged("Catalog : Telverio"));
		Assert.True(App.Logged("Scenario : Cloison"));
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.Equal(768, TelverioLauncher.Instance.MainCamera.ScreenSize.height);
		Assert.Contains(Host.Drawn, d => d.Texture != null && d.Texture.width == 492 && d.Texture.height == 62); // Italian title
		Assert.Empty(App.Errors());
	}

	[Fact]
	public void ConfigurationSurvivesSaveAndLoad()
	{
		Host.Reset();
		ConfigurationManager lConfig = Scenes.Configuration();
		string lPath = Path.Combine(Path.GetTempPath(), "telverio-configuration-test.xml");
		lConfig.Save(lPath);
		ConfigurationManager lCopy = ConfigurationManager.Load(lPath);
		Assert.Equal(new[] { "Simple", "Double", "Acoustique" }, lCopy.ActiveCatalog.Types["Vitrage"].Solutions.Select(s => s.Name));
		// Each solution's Parent must point back to its type after loading, not only its name.
		Assert.All(lCopy.ActiveCatalog.Types["Vitrage"].Solutions, s => Assert.Equal("Vitrage", s.Parent.Name));
		Assert.Equal("VitrageHome.png", lCopy.StackMenus["Catalog"].Scenes["Vitrage"].LabelPath);
		Assert.False(lCopy.ActiveCatalog.Types["Vitrage"].Solutions["Acoustique"].Avaibilities["Fr"].Active);
		Assert.Equal("Double.png", lCopy.Scenarios["Cloison"].Countries["Fr"].Samples["Double"].MessagePath);
		Assert.Equal("Info.png", lCopy.IHM.Popups["Info"].PopupPath);
	}

	[Theory]
	[InlineData(SystemLanguage.English, "En")]
	[InlineData(SystemLanguage.French, "Fr")]
	[InlineData(SystemLanguage.Italian, "It")]
	[InlineData(SystemLanguage.Portuguese, "Pt")]
	[InlineData(SystemLanguage.Spanish, "Sp")]
	[InlineData(SystemLanguage.German, "En")]
	public void SystemLanguageMapsToConfigurationCode(SystemLanguage pLanguage, string pCode)
	{
		Host.Reset();
		Host.SystemLanguage = pLanguage;
		// Adding the component alone is enough for CurrentLanguage to follow Host.SystemLanguage.
		TelverioLauncher lLauncher = new GameObject("TelverioLauncher").AddComponent<TelverioLauncher>();
		Assert.Equal(pCode, lLauncher.CurrentLanguage);
	}

	[Theory]
	[InlineData(1280, 720, 160, 0, 960, 720)]
	[InlineData(1024, 1024, 0, 128, 1024, 768)]
	public void ScreenAreaKeepsTheRatio(int pWidth, int pHeight, float pX, float pY, float pAreaWidth, float pAreaHeight)
	{
		Host.Reset();
		Host.ScreenWidth = pWidth;
		Host.ScreenHeight = pHeight;
		TelverioMainCamera lCamera = new TelverioMainCamera();
		lCamera.Ratio = new Vector2(1024, 768);
		lCamera.ComputeRect();
		Rect lArea = lCamera.ScreenSize;
		Assert.Equal(new float[] { pX, pY, pAreaWidth, pAreaHeight }, new float[] { lArea.x, lArea.y, lArea.width, lArea.height }, (a, b) => System.Math.Abs(a - b) < 0.01f);
	}
}
