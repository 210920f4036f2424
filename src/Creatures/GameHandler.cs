/*
 * Holds the in-game handlers as static fields so other code can reach them as
 * GameHandler.gameData, GameHandler.dungon and so on. Awake resolves most of them from named
 * children, data and rules from siblings, and the main UI from the UI root. OnDestroy clears the
 * handler references.
 */
using UnityEngine;
namespace Creatures
{
	public class GameHandler : MonoSingleton<GameHandler>{
		public static CreatureHandler creature = null;
		public static CombatHandler combat;
		public static AIHandler aiHandler;
		public static DungeonHandler dungon;
		public static DirectionHandler direction;
		public static DamageFontHandler damage;
		public static PreLoadResourceHandler	preLoad;
		public static ReplayHandler replay;
		public static TutorialHandler tutorial;

		public static InGameData gameData;
		public static InGameRule	gameRule;
		public static InGameMain	gameMain;



		/// <summary>
		/// Everything that reads these statics, such as DungeonHandler's use of gameData, must run
		/// after this Awake; the child and sibling names must match the scene exactly.
		/// </summary>
		void Awake(){
			creature = transform.FindChild("CreatureHandler").GetComponent<CreatureHandler>();
			combat = transform.FindChild("CombatHandler").GetComponent<CombatHandler>();
			aiHandler = transform.FindChild("AIHandler").GetComponent<AIHandler>();
			dungon = transform.FindChild("DungeonHandler").GetComponent<DungeonHandler>();
			direction = transform.FindChild("DirectionHandler").GetComponent<DirectionHandler>();
			damage = transform.FindChild("DamageFontHandler").GetComponent<DamageFontHandler>();
			preLoad = transform.FindChild("PreLoadResourceHandler").GetComponent<PreLoadResourceHandler>();
			replay = GSingleton<ReplayHandler>.instance;
			tutorial = MonoSingleton<TutorialHandler>.instance;
			
			gameData = transform.parent.FindChild("InGameData").GetComponent<InGameData>();
			gameRule = transform.parent.FindChild("InGameRule").GetComponent<InGameRule>();
			gameMain = GameObject.Find("UI Root").transform.FindChild("InGameMain").GetComponent<InGameMain>();
		}
		/// <summary>
		/// gameData, gameRule and gameMain are not cleared here and keep their references after
		/// this object is destroyed.
		/// </summary>
		void OnDestroy(){
			creature = null;
			combat = null;
			aiHandler = null;
			dungon = null;
			direction = null;
			damage = null;
			preLoad = null;
			replay = null;
			tutorial = null;
			base.OnDestroy();
		}

	}
}
