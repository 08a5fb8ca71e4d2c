/*
 * Declares the parameterless and single-argument delegate signatures used for callbacks for
 * popups, language, catalog display, billboard clicks, returning home, scenarios, covers and
 * window animation.
 */
using UnityEngine;

public delegate void PopupFunction();
public delegate void LanguageFunction();

public delegate void DisplayCatalog(CameraManager Manager);
public delegate void BillboardClick(Billboard2D billboard);

public delegate void ReturnHome();

public delegate void DisplayScenarioFunc(string scene);
public delegate void DisplayScenarioForceFunc(string scene);

public delegate void StartCover();
public delegate void EndCover();

public delegate void CurrentCover(int pIndex);

public delegate void WindowAnimated(bool pOpen);
