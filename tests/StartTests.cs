using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LauncherReadsConfigurationAndLoadsHome()
	{
		App.Start("Fr");
		Assert.Equal("Fr", TelverioLauncher.Instance.CurrentLanguage);
		Assert.True(App.Logged("Catalog : Telverio"));
		Assert.True(App.Logged("Scenario : Cloison"));
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.Equal(768, TelverioLauncher.Instance.MainCamera.ScreenSize.height);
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
		Assert.All(lCopy.ActiveCatalog.Types["Vitrage"].Solutions, s => Assert.Equal("Vitrage", s.Parent.Name));
		Assert.Equal("VitrageHome.png", lCopy.StackMenus["Catalog"].Scenes["Vitrage"].LabelPath);
		Assert.False(lCopy.ActiveCatalog.Types["Vitrage"].Solutions["Acoustique"].Avaibilities["Fr"].Active);
		Assert.Equal("Double.png", lCopy.Scenarios["Cloison"].Countries["Fr"].Samples["Double"].MessagePath);
		Assert.Equal("Info.png", lCopy.IHM.Popups["Info"].PopupPath);
	}
}
