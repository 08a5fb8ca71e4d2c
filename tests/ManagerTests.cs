/*
 * Checks how TelverioManager reads its four XML files from the Config folder: config.xml,
 * catalogue.xml, ihm.xml and scenarios.xml. Inside the setup hook, StartWith copies Config to a
 * new temporary folder, overwrites one file with the given text, links StreamingAssets back to the
 * data folder and points Host.DataPath at the copy. The manager therefore parses one altered file
 * next to the other three unchanged.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class ManagerTests
{
	/// <summary>
	/// Starts on a data folder whose Config file is replaced by that text
	/// </summary>
	static void StartWith(string pFile, string pXml)
	{
		App.Start(pSetUp: () =>
		{
			// The Guid gives each start its own folder, so files written by one test never reach
			// another.
			string lAssets = Host.DataPath, lPath = Path.Combine(Path.GetTempPath(), "telverio-manager-" + Guid.NewGuid());
			Directory.CreateDirectory(Path.Combine(lPath, "Config"));
			foreach (string lFile in Directory.GetFiles(Path.Combine(lAssets, "Config")))
				File.Copy(lFile, Path.Combine(lPath, "Config", Path.GetFileName(lFile)));
			File.WriteAllText(Path.Combine(lPath, "Config", pFile), pXml);
			// StreamingAssets is linked, not copied, so only the Config files are duplicated.
			Directory.CreateSymbolicLink(Path.Combine(lPath, "StreamingAssets"), Path.Combine(lAssets, "StreamingAssets"));
			Host.DataPath = lPath;
		});
	}

	[Fact]
	public void ManagerParsesItsFourFiles()
	{
		App.Start();
		TelverioManager lManager = TelverioManager.Instance;
		// Reads values from the unaltered files: a 2 s shutdown delay, an ihm delay of 30,
		// Acoustique inactive, Double's D_ sound prefix, and per-language image paths.
		Assert.Equal(2f, lManager.configuration.shutdownDelay);
		Assert.Equal(30, lManager.configuration.ihmDelay);
		Assert.False(lManager.configuration.catalog.selectSolution("Acoustique").isActive);
		Assert.Equal("D_", lManager.selectCatalog("Telverio").selectType("Vitrage").selectSolution("Double").soundPrefix);
		Assert.Equal("Catalog_En.png", lManager.selectIHM("Default").catalog.backgroundPath.en);
		Assert.Equal("Simple_Fr.png", lManager.selectScenario("Cloison").selectSolution("Simple").iconPath.lang);
		Assert.Empty(App.Errors());
	}

	[Fact]
	public void ScenarioSolutionTakesItsTypeFromTheCatalogAndItsStateFromTheScenario()
	{
		// Acoustique is inactive in the catalog but active in the scenario. The scenario's entry
		// must reference the catalog's own Vitrage object and keep its own active flag.
		StartWith("config.xml", "<telverio ihm='Default'><catalog name='C'><typeSolution name='Vitrage'><solution name='Acoustique' active='false'/></typeSolution></catalog>"
			+ "<scenarios><scenario name='Fenetre'><solution name='Acoustique' active='true'/></scenario></scenarios></telverio>");
		TelverioManager.AppConfig lConfig = TelverioManager.Instance.configuration;
		TelverioManager.AppConfig.SolutionConfig lSolution = lConfig.selectScenario("Fenetre").selectSolution("Acoustique");
		Assert.Same(lConfig.catalog.selectType("Vitrage"), lSolution.type);
		Assert.True(lSolution.isActive);
	}

	/// <summary>
	/// Each row leaves out one element, as noted beside it. Parsing must log no error and still
	/// fill catalogs, ihms and scenarios.
	/// </summary>
	[Theory]
	[InlineData("catalogue.xml", "<catalogs><catalog name='Telverio'><typeSolution name='Vitrage'><solution name='Simple' market='R'/></typeSolution></catalog></catalogs>")] // no sound
	[InlineData("scenarios.xml", "<scenarios><scenario name='Cloison'><solution name='Simple'/></scenario></scenarios>")] // no sound
	[InlineData("ihm.xml", "<ihms><ihm name='Default' lang='F.png' en='E.png'><home name='Home'/></ihm></ihms>")] // no catalog nor scenario screen
	[InlineData("config.xml", "<telverio ihm='Default'><catalog name='C'/><scenarios><scenario name='Fenetre'><solution name='Simple' active='true'/></scenario></scenarios></telverio>")] // a solution the catalog lacks
	public void ElementMissingAPartLeavesTheRestParsed(string pFile, string pXml)
	{
		StartWith(pFile, pXml);
		TelverioManager lManager = TelverioManager.Instance;
		Assert.Empty(App.Errors());
		Assert.True(lManager.catalogs != null && lManager.ihms != null && lManager.scenarios != null);
	}

	[Fact]
	public void ShutdownDelayReadsTheSameInACommaCulture()
	{
		CultureInfo lCulture = CultureInfo.CurrentCulture;
		// French culture writes decimals with a comma; 2.5 must still parse as 2.5. The finally
		// block restores the old culture so later tests keep it.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		try
		{
			StartWith("config.xml", "<telverio ihm='Default' shutdown='2.5'/>");
			Assert.Equal(2.5f, TelverioManager.Instance.configuration.shutdownDelay);
		}
		finally
		{
			CultureInfo.CurrentCulture = lCulture;
		}
	}

	/// <summary>
	/// Each row gives a wrong root element, or config.xml without ihm. The file is reported by
	/// name, only that file's result stays null, and the app still reaches Home.
	/// </summary>
	[Theory]
	[InlineData("config.xml", "<telverio shutdown='2'/>")] // no ihm attribute
	[InlineData("catalogue.xml", "<catalog/>")]
	[InlineData("ihm.xml", "<ihm/>")]
	[InlineData("scenarios.xml", "<scenario/>")]
	public void WrongDocumentIsReportedAndTheRestStarts(string pFile, string pXml)
	{
		StartWith(pFile, pXml);
		Assert.True(App.Logged("Error: " + pFile + " : wrong document format!"));
		TelverioManager lManager = TelverioManager.Instance;
		Assert.Equal(pFile != "config.xml", lManager.configuration != null);
		Assert.Equal(pFile != "catalogue.xml", lManager.catalogs != null);
		Assert.Equal(pFile != "ihm.xml", lManager.ihms != null);
		Assert.Equal(pFile != "scenarios.xml", lManager.scenarios != null);
		Assert.Equal("Home", Application.loadedLevelName);
	}
}
