namespace Creatures
{
	/// <summary>
	/// The system texts (buttons, popups, errors) are NGUI's Localization, read from
	/// Resources/Localization on first use in the language saved under PlayerPrefs "Language";
	/// StartApplication saves that language just before this call, so nothing is left to read here.
	/// </summary>
	public class SystemTextLocalize : GSingleton<SystemTextLocalize>
	{
		public void LoadSystemLocalizeText()
		{
		}
	}
}
