using UnityEngine;
using System.Runtime.InteropServices;

namespace ChartboostSDK 
{
	/// <summary>
	/// Level type. Options are HighestLevelReached, CurrentArea, CharacterLevel, OtherSequential, OtherNonsequential
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// Completely finish only one level only (i.e. 1.1 then complete 1.2)
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		
		/// <summary>
		/// In-game areas or zones that can be re-entered somewhat freely (Current zone A, Current zone B)
		/// </summary>
		CURRENT_AREA,
		
		/// <summary>
		/// Level of user's avatar (Character Level 26)
		/// </summary>
		CHARACTER_LEVEL,
		
		/// <summary>
		/// For games with stages that users have to complete to move onto the next stage.
		/// </summary>
		OTHER_SEQUENTIAL,
		
		/// <summary>
		/// For games with stages where users can jump around between completed stages
		/// </summary>
		OTHER_NONSEQUENTIAL
	};
	
	/// <summary>
	/// Status bar behavior. Options are Ignore, RespectButtons and Status
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// The in-app UI Ignores Android's Status Bar
		/// </summary>
		Ignore,
		
		/// <summary>
		/// The in-app UI doesnot overlap with the on-screen buttons of Android
		/// </summary>
		RespectButtons,
		
		/// <summary>
		/// The in-app UI partially overlaps with the on-screen buttons of Android
		/// </summary>
		Respect
	};
}
