using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// The rest of Util: helpers that read the options, the battle, the player's storage and the
	/// skill table.
	/// </summary>
	public static partial class Util
	{
		/// <summary>
		/// Plays clip on source unless effect sounds are off in the options; a one-shot plays over
		/// what the source is playing.
		/// </summary>
		public static void PlaySound(AudioSource source, AudioClip clip, bool isOneShot = false)
		{
			if (null == source || null == clip) return;
			if (GSingleton<StorageGameOption>.instance.isSfxOn == false) return;

			if (isOneShot)
			{
				source.PlayOneShot(clip);
			}
			else
			{
				source.clip = clip;
				source.Play();
			}
		}

		/// <summary>
		/// A number from the battle's random source, which both sides of a duel and a replay draw
		/// in step (InGameData.GetRandomByServer).
		/// </summary>
		public static int GetRandomInGame(int min, int max)
		{
			return GameHandler.gameData.GetRandomByServer(min, max);
		}

		/// <summary>
		/// A roll on the battle's random source: true with a chance of ratio in 10000.
		/// </summary>
		public static bool IsProbabilityOK(int ratio)
		{
			return GetRandomInGame(0, 10000) < ratio;
		}

		/// <summary>
		/// The same roll for a ratio written as a fraction (0.01 is 1%).
		/// </summary>
		public static bool IsProbabilityOK(float ratio)
		{
			return IsProbabilityOK((int)(ratio * 10000f));
		}

		/// <summary>
		/// Casts a ray from the main camera through the pointer; when it hits an object of that tag
		/// within distance, tile becomes the hit object's Tile and the answer is true.
		/// </summary>
		public static bool RayCastTagObject(string tag, float distance, ref Tile tile)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, distance) == false)
			{
				return false;
			}
			if (hit.collider.gameObject.tag != tag)
			{
				return false;
			}
			tile = hit.collider.GetComponent<Tile>();
			return null != tile;
		}

		/// <summary>
		/// Two skills are of the same kind when their primary and secondary types match, whatever
		/// their rank.
		/// </summary>
		public static bool IsSameTypeSkill(int skillNo, int otherSkillNo)
		{
			return TableCreatureSkill.GetPrimaryType(skillNo) == TableCreatureSkill.GetPrimaryType(otherSkillNo)
				&& TableCreatureSkill.GetSecondaryType(skillNo) == TableCreatureSkill.GetSecondaryType(otherSkillNo);
		}

		/// <summary>
		/// True when the player has enough of what the shop item costs; items paid in the store
		/// (cash) are always true here.
		/// </summary>
		public static bool LackGoodsCheck(int shopItemNo)
		{
			StorageUser user = GSingleton<StorageUser>.instance;
			int amount = TableShop.GetBuyCostAmount(shopItemNo);
			switch (TableShop.GetBuyCostType(shopItemNo))
			{
				case ItemType.Gold:	return user.gold >= amount;
				case ItemType.Gem:	return user.gem >= amount;
				case ItemType.Cp:	return user.creaturePoint >= amount;
				case ItemType.Gp:	return user.guildPoint >= amount;
				case ItemType.Ap:	return user.actionPoint >= amount;
				case ItemType.Bp:	return user.battlePoint >= amount;
				default:			return true;
			}
		}
	}
}
