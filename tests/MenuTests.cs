using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Menu bars, stack menus, language menu and popups, in the launcher scene (screen 1024x768; the iPad bar spans GUI y 688-768)
/// </summary>
public class MenuTests
{
	static iPadMenuBarGUI Bar => TelverioLauncher.Instance.MenuBar;

	// What the last frame drew with a texture of that size
	static Host.Drawing[] Drawn(int pWidth, int pHeight) => Host.Drawn.Where(d => d.Texture != null && d.Texture.width == pWidth && d.Texture.height == pHeight).ToArray();

	// Where the single drawing of that texture size is: "x y width height", one decimal
	static string At(int pWidth, int pHeight)
	{
		Rect lRect = Drawn(pWidth, pHeight).Single().Rect;
		// Invariant culture and "0.#" give point decimals without trailing zeros, e.g. "802.8 693
		// 90 70".
		return string.Join(" ", new[] { lRect.x, lRect.y, lRect.width, lRect.height }.Select(v => v.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture)));
	}

	// Click at a GUI point (origin top left), then run a second
	static void Click(float pX, float pY)
	{
		// Input y counts from the bottom: GUI y 720 on a 768 screen is input y 48.
		Program.Input.Click(pX, Screen.height - pY);
		// The second lets menus finish their animations.
		Host.Wait(1);
	}

	[Fact]
	public void J5_IPadBarShowsEachModeAndSuspendsInteraction()
	{
		App.Start();
		Assert.Equal(iPadMenuBarGUI.DisplayMode.HOME, Bar.Mode);
		// Drawn sizes can differ from texture sizes: the 92x72 compass is drawn 90x70.
		Assert.Equal("0 688 74 74", At(74, 74)); // language
		Assert.Equal("74 688 62 62", At(62, 62)); // popup
		Assert.Equal("960 688 64 64", At(64, 64)); // home link
		Assert.Equal("802.8 693 90 70", At(92, 72)); // compass image
		Assert.Equal("904 700 56 56", At(56, 56)); // store link
		// Input y 40 is GUI y 728, inside the bar, where scene interaction stops; y 400 is outside
		// it.
		Program.Input.Move(500, 40);
		Assert.False(TelverioLauncher.Instance.EnableIHM);
		Program.Input.Move(500, 400);
		Assert.True(TelverioLauncher.Instance.EnableIHM);
		Click(37, 720);
		// GUI y 600, over the language menu just opened.
		Program.Input.Move(30, 768 - 600);
		Assert.False(TelverioLauncher.Instance.EnableIHM); // over the open language menu

		Bar.SetCurrentCatalog("VitrageEn");
		Host.Frame();
		Assert.Equal(iPadMenuBarGUI.DisplayMode.CATALOG, Bar.Mode);
		// In CATALOG mode the language button gives way to the stacks.
		Assert.Empty(Drawn(74, 74));
		Assert.Equal("0 688 87 72", At(87, 72)); // catalog stack, on
		Assert.Equal("87 688 93 78", At(94, 72)); // scenario stack, off
		Assert.Equal("411 698.9 202 67", At(202, 67)); // dB meter
		Bar.Mode = iPadMenuBarGUI.DisplayMode.NONE;
		Host.Frame();
		Assert.Empty(Drawn(87, 72));
		// NONE keeps only the home link.
		Assert.Single(Drawn(64, 64));
		Assert.Empty(App.Errors());
	}

	[Fact]
	public void J6_IPhoneBarPlaysTheSameRoles()
	{
		App.Start(pDevice: "iPhone"); // 960x640, the bar spans GUI y 574-640
		Assert.IsType<iPhoneMenuBarGUI>(Bar);
		Assert.Single(Drawn(4, 60)); // popup filet
		Assert.Empty(Drawn(6, 62));
		// GUI y 610, inside the iPhone bar.
		Program.Input.Move(500, 30);
		Assert.False(TelverioLauncher.Instance.EnableIHM);
		// Opens the popup; the click at (815, 132) closes it.
		Click(833, 605);
		Assert.True(TelverioLauncher.Instance.ActivePopup);
		Click(815, 132);
		Assert.False(TelverioLauncher.Instance.ActivePopup);

		Bar.SetCurrentCatalog("VitrageEn");
		Host.Frame();
		Assert.Single(Drawn(6, 62)); // separator
		Assert.Equal("135.4 574.1 93 78", At(94, 72));
		Click(40, 605);
		Assert.Equal("0 468.1 130 53", At(130, 53));
		Click(60, 494);
		Assert.Equal("VitrageEn", TelverioLauncher.Instance.NextScene);
		Host.Wait(2);
		Click(928, 606);
		Assert.Equal("Home", TelverioLauncher.Instance.NextScene);
	}

	[Fact]
	public void J7_StackOpensItsSceneWithTheLanguageAndLinkLeadsHome()
	{
		App.Start();
		Bar.SetCurrentCatalog("VitrageEn");
		Click(40, 720);
		Assert.Equal("0 582 130 53", At(130, 53)); // selected: on image
		Click(500, 300);
		Assert.Empty(Drawn(130, 53)); // closed by a click outside
		Click(40, 720);
		// The first entry of the open stack opens the English catalog.
		Click(60, 600);
		Assert.Equal("VitrageEn", TelverioLauncher.Instance.NextScene);
		Host.Wait(2);
		Assert.NotEqual("Home", Application.loadedLevelName);
		Click(990, 720);
		Assert.Equal("Home", TelverioLauncher.Instance.NextScene);
		Host.Wait(3);
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.Equal(iPadMenuBarGUI.DisplayMode.HOME, Bar.Mode);
	}

	[Fact]
	public void J8_LanguageMenuReloadsEveryHandler()
	{
		App.Start();
		Program.Input.Click(282, 346); // house, then its label: the catalog scene
		Host.Wait(1.5f);
		Program.Input.Click(397, 615);
		Host.Wait(3);
		Assert.Equal("VitrageEn", Application.loadedLevelName);
		Click(990, 720); // home link
		Host.Wait(2);
		Assert.Equal("Home", Application.loadedLevelName);
		Click(37, 720);
		// Selected and unselected languages use different images, each drawn at its own size.
		Assert.Equal("0 363 69 65", At(69, 65)); // En, current: selected image
		Assert.Equal("0 440 115 62", At(112, 63)); // Fr: unselected image
		// After choosing Fr every handler reloads: the menu button, title, popup, stack icon and
		// labels below each draw a French texture size.
		Click(30, 460);
		Assert.Equal("Fr", TelverioLauncher.Instance.CurrentLanguage);
		Assert.Single(Drawn(120, 71)); // Fr current on the menu button
		Assert.Empty(Drawn(112, 63));
		Assert.Single(Drawn(446, 64)); // HomeGUI title
		Click(100, 720);
		Assert.Single(Drawn(649, 420)); // popup image
		Click(869, 158);
		Bar.SetCurrentCatalog("VitrageFr");
		Host.Frame();
		Assert.Single(Drawn(133, 76)); // stack icon
		Bar.Mode = iPadMenuBarGUI.DisplayMode.HOME;
		Program.Input.Click(282, 346); // house
		Host.Wait(3);
		Assert.Single(Drawn(218, 42)); // Billboard2D label
		Assert.Empty(App.Errors());
	}

	[Fact]
	public void J9_PopupLocksAndItsButtonRestores()
	{
		App.Start();
		int lOpen = 0, lClose = 0;
		PopupHandler lHandler = new GameObject("Handler").AddComponent<PopupHandler>();
		lHandler.Open = () => lOpen++;
		lHandler.Close = () => lClose++;
		TelverioLauncher.Instance.AddPopupHandler(lHandler);
		Click(100, 720);
		TelverioLauncher lLauncher = TelverioLauncher.Instance;
		Assert.True(lLauncher.ActivePopup && lLauncher.LockNavigation && !lLauncher.EnableIHM);
		Assert.Equal(1, lOpen);
		Assert.Single(Drawn(603, 423));
		// A full-screen 1x1 texture blacks out the scene behind the popup.
		Assert.Equal(new Rect(0, 0, 1024, 768), Drawn(1, 1).Single(d => d.Kind == "DrawTexture").Rect); // black screen
		Click(869, 158);
		// Closing undoes all three and calls Close once.
		Assert.False(lLauncher.ActivePopup || lLauncher.LockNavigation || !lLauncher.EnableIHM);
		Assert.Equal(1, lClose);
		Assert.Empty(Drawn(603, 423));
		Assert.DoesNotContain(Drawn(1, 1), d => d.Kind == "DrawTexture");
	}

	[Theory]
	[InlineData(iPadMenuBarGUI.DisplayMode.SCENARIO, 130, 137, 53, "87 532 136 52", 139, 55, "87 578 139 55")] // scenario stack: Fenetre off, Cloison on (selected)
	[InlineData(iPadMenuBarGUI.DisplayMode.HOME, 37, 69, 65, "0 363 69 65", 112, 63, "0 440 115 62")] // language menu: En selected, Fr unselected
	public void StackAndLanguageAnimationsReachTheirEndsBothWays(iPadMenuBarGUI.DisplayMode pMode, float pX, int pW1, int pH1, string pRect1, int pW2, int pH2, string pRect2)
	{
		App.Start();
		Bar.SetCurrentScenario("Cloison");
		Bar.Mode = pMode;
		// Two rounds show each animation comes back to its start after closing and can play again.
		for (int i = 0; i < 2; i++)
		{
			Click(pX, 720);
			Assert.Equal(pRect1, At(pW1, pH1));
			Assert.Equal(pRect2, At(pW2, pH2));
			Click(pX, 720);
			Assert.Empty(Drawn(pW1, pH1));
			Assert.Empty(Drawn(pW2, pH2));
		}
	}

	[Theory]
	[InlineData("CatalogStack", 40, "VitrageEn")]
	[InlineData("ScenarioStack", 130, "Fenetre")]
	public void DirectLinkStackOpensItsFirstScene(string pStack, float pX, string pScene)
	{
		App.Start();
		// DirectLink is private, hence reflection; with it a click on the stack opens its first
		// scene without showing the menu.
		typeof(StackGUI).GetField("DirectLink", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GameObject.Find(pStack).GetComponent<StackGUI>(), true);
		Bar.SetCurrentCatalog("VitrageEn");
		Click(pX, 720);
		Assert.Equal(pScene, TelverioLauncher.Instance.NextScene);
	}

	[Theory]
	[InlineData("IPhonePlayer", "Fr", "http://itunes.apple.com/fr/app/glass-compass/idAPP_STORE_ID?mt=8")] // the iPad on iOS
	[InlineData("Android", "En", "https://play.google.com/store/apps/details?id=com.dorravel.glass&feature=search_result&hl=en")]
	[InlineData("WindowsPlayer", "Fr", null)]
	public void CompassOpensTheStoreOfPlatformAndLanguage(string pPlatform, string pLanguage, string pUrl)
	{
		App.Start(pLanguage, pDevice: "iPad");
		Host.Platform = (RuntimePlatform)System.Enum.Parse(typeof(RuntimePlatform), pPlatform); // the other stores' platforms set once the iOS data is read
		Click(932, 728);
		// WindowsPlayer must log no OpenURL at all.
		Assert.Equal(pUrl == null ? new string[0] : new[] { "Application.OpenURL: " + pUrl }, Host.Log.Where(l => l.Contains("OpenURL")));
	}

	[Theory]
	[InlineData(775, 215, false, true)] // in the button's wider zone
	[InlineData(775, 215, true, true)] // debug: the button drawn
	[InlineData(760, 158, false, false)] // beside it
	public void PopupWindowIsCentredAndItsButtonCloses(float pX, float pY, bool pDebug, bool pCloses)
	{
		App.Start();
		TelverioLauncher.Instance.debugTelverio = pDebug;
		Click(100, 720);
		// The window is 80% wide and 70% high, centred: 0.8 * 1024 = 819.2 at x 102.4; 0.7 * 768 =
		// 537.6 at y 115.2.
		Assert.Equal("102.4 115.2 819.2 537.6", At(603, 423));
		Assert.Equal("844.8 143.1 49.1 30.8", At(24, 24));
		// (775, 215) lies outside the drawn button, 844.8-893.9 by 143.1-173.9, but inside its
		// zone; with or without debug it closes.
		Click(pX, pY);
		Assert.Equal(!pCloses, TelverioLauncher.Instance.ActivePopup);
	}
}
