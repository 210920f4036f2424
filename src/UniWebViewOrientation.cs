using UnityEngine;

/// <summary>
/// Orientation of in-app browser.
/// </summary>
public enum UniWebViewOrientation {
	/// <summary>
	/// Portrait is 0 and is the default orientation.
	/// </summary>
	Portrait,
	LandScape
};
