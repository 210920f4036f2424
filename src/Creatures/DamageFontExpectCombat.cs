/*
 * Fills the expected-combat preview prefab. Above one combo it shows the combo sprite, the colored
 * combo count and the colored damage rate; otherwise it shows the attack sprite with the plain
 * damage value and an empty rate.
 */
using System.Text;
using UnityEngine;

namespace Creatures {
	public class DamageFontExpectCombat : MonoBehaviour {
	
//===============================================================================

		private UISprite _basicSprite;
		private UILabel _countLabel;
		private UILabel _rateLabel;

		#region Printing

		public void SetExpectCombatText(int comboPoint, int underAttackPoint) {
			// The child lookups run on every call, so the prefab must contain these three named
			// children.
			_basicSprite = transform.FindChild("ui_damage_font_basic_text").GetComponent<UISprite>();
			_countLabel = transform.FindChild("ui_damage_font_basic_count").GetComponent<UILabel>();
			_rateLabel = transform.FindChild("ui_damage_font_basic_xx").GetComponent<UILabel>();
			
			string colorString = "[ffffff]";

			if (1 < comboPoint) {
				colorString = TableBattleAssist.GetExpectComboColorString(comboPoint);

				StringBuilder strbuilder = new StringBuilder(string.Empty);
                strbuilder.Append(colorString);
				strbuilder.Append(comboPoint);

				float rate = TableBattleAssist.GetComboRate(comboPoint);

				StringBuilder strbuilder2 = new StringBuilder(string.Empty);
				strbuilder2.Append(colorString);
				// Only argument {1}, the rate, is printed, so a rate of 1.5 gives "X1.50" after
				// the color prefix.
				strbuilder2.Append(string.Format("X{1:F2}", comboPoint, rate));
								
				_basicSprite.spriteName = "img_combo_01";
				_countLabel.text = strbuilder.ToString();
				_rateLabel.text = strbuilder2.ToString();
			}
			else {
				_basicSprite.spriteName = "img_attack_01";
				_countLabel.text = underAttackPoint.ToString();
				_rateLabel.text = string.Empty;
			}
		}

		#endregion
	}
}
