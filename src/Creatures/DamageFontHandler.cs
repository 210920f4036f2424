/*
 * Creates and tracks the floating battle text: damage numbers, skill hits, heals, warnings, combo
 * counts and the expected-combat preview. Each print call loads a prefab, adds the matching font
 * component, parents it under one of two NGUI roots found in Awake, then positions and starts it.
 * The components time themselves out and destroy themselves. DamageFontCombo and DamageFontHeal
 * read combo timings and the heal color back through GameHandler.damage. Pause, resume and destroy
 * act on the direct children of those roots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Creatures {
	public class DamageFontHandler : MonoBehaviour {
		
		//===============================================================================
		
		#region set/get property
		
		public float _baseDamagePosGap = 20.0f;
		
		public float _showAttackDamageDelay = 0.25f;
		
		public float _showAttackDamageGapX = 20.0f;

		/// <summary>
		/// Play time PrintHealing passes to DamageFontHeal.
		/// </summary>
		public float _baseDamageFontEffectTime = 0.75f;

		/// <summary>
		/// Both PrintComboCount overloads return this, so a caller knows how long a combo count
		/// plays; DamageFontCombo also reads it as its timer length.
		/// </summary>
		public float _comboCountPlayTime = 0.5f;

		public float _comboCountDestroyDelay = 0.25f;

		/// <summary>
		/// Added to the x and y scale each time the combo color key changes in the scale overload
		/// of PrintComboCount.
		/// </summary>
		public float _comboCountAddScale = 0.2f;

		/// <summary>
		/// Step and cap for the font-size overload: from a 40-point label the size runs 60, 80, 100
		/// and then stays at 100.
		/// </summary>
		public int _comboCountAddFontSize = 20;

		public int _comboCountMaxFontSize = 100;
		
		/// <summary>
		/// Color prefix DamageFontHeal puts in front of heal numbers.
		/// </summary>
		public string _healFontColorString = "[00ffba]";

		public float _criticalFontRate = 1.5f;

		private Transform _fontRootDamage;
		private Transform _fontRootExpectCombo;

		public float baseDamagePosGap {
			get {
				return _baseDamagePosGap;
			}
		}

		public float baseDamageFontEffectTime {
			get {
				return _baseDamageFontEffectTime;
			}
		}

		public Transform fontRootDamage {
			get {
				return _fontRootDamage;
			}
		}
		
		/// <summary>
		/// Offset tables for skill hits. Awake fills both with the same five values, so any index
		/// gives an equal X and Y shift.
		/// </summary>
		private List<int> _fontXPosList = new List<int>();
		private List<int> _fontYPosList = new List<int>();

		#endregion


		//===============================================================================
		
		#region init//free

		void Awake() {
            // Both roots are looked up by path from the object "UI Root". If any step is missing
            // this line throws, so the scene must contain that hierarchy before Awake runs.
            _fontRootDamage = GameObject.Find("UI Root").transform.FindChild("NguiPrefabRoot").FindChild("FontRootDamage");
			_fontRootExpectCombo = GameObject.Find("UI Root").transform.FindChild("NguiPrefabRoot").FindChild("FontRootExpectCombo");


			// Adds -10, 0, 10, 20 and 30 to each list, five entries at indices 0 to 4.
			for (int i = -10; i < 40; i += 10) {
				_fontXPosList.Add(i);
				_fontYPosList.Add(i);
			}
		}
		
		void OnDestroy() {
			_fontRootDamage = null;
			_fontRootExpectCombo = null;
		}
		
		#endregion


		#region Destory/pause
		/// <summary>
		/// Only the expected-combat root is cleared. Object.Destroy takes effect later in the
		/// frame, so childCount does not shrink during the loop and every child is visited.
		/// </summary>
		public void DestroyAllDamageFont() {
			for (int i = 0; i < _fontRootExpectCombo.childCount; ++i) {

                GameObject obj = _fontRootExpectCombo.GetChild(i).gameObject;
                Destroy(obj);
			}			
		}
		
		public void PauseAllDamageFont() {
			for (int i = 0; i < _fontRootDamage.childCount; ++i) {
				// includeChildren is false, so only tweens on each direct child of the damage root
				// are paused.
				iTween.Pause(_fontRootDamage.GetChild(i).gameObject, false);
			}			
		}
		
		public void ResumeAllDamageFont() {
			for (int i = 0; i < _fontRootDamage.childCount; ++i) {
				iTween.Resume(_fontRootDamage.GetChild(i).gameObject);
			}			
		}
		#endregion
		
		
		//===============================================================================
		
		#region NGUI Damage Font

		public GameObject PrintWarningText(Vector3 position, string keyText, string colorString, float playTime, int fontSize) {
			GameObject damageFontobject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath ("ui_font_basic"));
			DamageFontBasic damagefontbasic = damageFontobject.AddComponent<DamageFontBasic>();
			
			// Parenting comes before the position, so localPosition is relative to the damage
			// root.
			damageFontobject.transform.parent = _fontRootDamage;
			damageFontobject.transform.localPosition = Vector3.zero;
			damageFontobject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			damageFontobject.transform.localPosition = position;

			damagefontbasic.SetWarningText(keyText, playTime, false);
			damagefontbasic.SetFontSize(fontSize);
			damagefontbasic.RunText();

			return damageFontobject;
		}
		
		public GameObject PrintNormalText(Vector3 position, string text, string colorString, float playTime = 0f, bool isContinue = false) {
			GameObject damageFontobject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath ("ui_font_basic"));
			DamageFontBasic damagefontbasic = damageFontobject.AddComponent<DamageFontBasic>();
			
			damageFontobject.transform.parent = _fontRootDamage;
			damageFontobject.transform.localPosition = new Vector3(0,0,0);
			damageFontobject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			damageFontobject.transform.localPosition = position;

			damagefontbasic.SetNormalText(text, colorString, playTime, isContinue);
			// Normal text always uses font size 18, while PrintWarningText takes the size as an
			// argument.
			damagefontbasic.SetFontSize(18);
			damagefontbasic.RunText();
			
			return damageFontobject;
		}

		public void PrintExpectCombat(Vector3 position, int comboPoint, int underAttackPoint) {
			string colorString = "[ffffff]";
			if (1 < comboPoint) {
				colorString = TableBattleAssist.GetExpectComboColorString(comboPoint);
			}
			
			GameObject damageFontobject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath ("ui_damage_font_expectCombat"));
			DamageFontExpectCombat damagefontbasic = damageFontobject.AddComponent<DamageFontExpectCombat>();
			
			damageFontobject.transform.parent = _fontRootExpectCombo;
			damageFontobject.transform.localPosition = new Vector3(0,0,0);
			damageFontobject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// Raises the preview 15 units above the given point; SetExpectCombatText picks the
			// combo color again itself.
			position.y += 15.0f;

			damageFontobject.transform.localPosition = position;
		
			damagefontbasic.SetExpectCombatText(comboPoint, underAttackPoint);
		}
		

		public void PrintHealing(Vector3 position, int heal) {
			GameObject damageFontobject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath ("ui_damage_font_heal"));
			DamageFontHeal damagefontheal = damageFontobject.AddComponent<DamageFontHeal>();
			
			damageFontobject.transform.parent = _fontRootDamage;
			damageFontobject.transform.localPosition = new Vector3(0,0,0);
			damageFontobject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			Vector3 resultPos = position;
			// Heal text sits _baseDamagePosGap below the point, 20 units by default. The counter
			// runs from 0 up to the heal value behind a "+" mark.
			resultPos.y -= _baseDamagePosGap;

			damageFontobject.transform.localPosition = resultPos;

			damagefontheal.SetHealText(0, heal, _baseDamageFontEffectTime, "+");
			damagefontheal.RunText();
		}
		#endregion
		
		
		#region 스킬데미지 출력
		/// <summary>
		/// Total time for a skill's damage numbers: hits times the multi-hit delay, plus the run
		/// time. For example, 3 hits with a 0.1 s delay and a 0.5 s run time give 0.8 s. This
		/// matches what PrintSkillDamage returns, so callers can ask for it before printing.
		/// </summary>
		public float GetPrintSkillDamageTime(int skillId, float speed) {
			int multiHitCount = TableCreatureSkill.GetMultiHitCount(skillId);

			float resultTime = 0.0f;
			resultTime += multiHitCount * GameHandler.direction.skillDamageMultiHitDelay;
			resultTime += GameHandler.direction.skillDamageRunTime;
			return resultTime;
		}

		public float PrintSkillDamage(int skillId, Vector3 position, float damageValue, float speed) {
			int multiHitCount = TableCreatureSkill.GetMultiHitCount(skillId);
			// Damage is split evenly across hits, so 900 over 3 hits shows 300 per hit; each hit
			// later truncates its share to int.
			float multiValue = damageValue / multiHitCount;

			// The numbers appear over time in the coroutine, while the computed duration is
			// returned at once.
			StartCoroutine(RunSkillFontAni(position, TableCreatureSkill.GetElemental(skillId), multiValue, speed, multiHitCount));

			float resultTime = 0.0f;
			resultTime += multiHitCount * GameHandler.direction.skillDamageMultiHitDelay;
			resultTime += GameHandler.direction.skillDamageRunTime;
			return resultTime;
		}

        private IEnumerator RunSkillFontAni(Vector3 pos, ElementalType elemental, float damageValue, float speed, int multiHitCount)
		{
			int random = 0;
			int posX = 0;
			int posY = 0;

			for (int i = 0; i < multiHitCount; ++i) {
				// One index selects the same row of both offset tables, so index 3 shifts the hit
				// by (+20, +20) from the truncated position.
				random = Util.GetRandomValue(0, 4);

				posX = (int)pos.x + _fontXPosList[random];
				posY = (int)pos.y + _fontYPosList[random];

                GameObject damageFontObject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_damage_font_anim"));
				DamageFontAnim damagefontanim = damageFontObject.AddComponent<DamageFontAnim>();
			
				damageFontObject.transform.parent = _fontRootDamage;
				damageFontObject.transform.localPosition = new Vector3(posX, posY, pos.z);
				damageFontObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

				DamageFontType damageFontType = DamageFontType.None;
				damageFontType = DamageFontType.TypeDefault;

				// Skill hits pass neither attacker nor defender, so the name is always
				// "DamageFont_NR".
				string strFontObjName = GeFontObjectName(damageFontObject, damageFontType, null, null);
				damagefontanim.SetFontData(elemental, (int)damageValue, (int)damageValue, strFontObjName, false);
				damagefontanim.RunFontAnimation(1.0f);

				// Spaces the hits apart; the loop lasts multiHitCount times this delay, which
				// GetPrintSkillDamageTime counts.
				yield return new WaitForSeconds(GameHandler.direction.skillDamageMultiHitDelay);
			}

			StopCoroutine("RunSkillFontAni");
		}
		#endregion
		
		#region ComboCount

		/// <summary>
		/// Scale variant. prevScale and prevColorKey are caller-owned state carried across the
		/// calls of one combo chain. Each time the count's color key differs from the previous one,
		/// the scale grows by _comboCountAddScale on x and y. Starting at (1,1,1), two color
		/// changes give (1.4,1.4,1). The return value is the play time the caller can wait on.
		/// </summary>
		public float PrintComboCount(CreatureActivation target, int comboCount, ref Vector3 prevScale, ref string prevColorKey) {
			GameObject damageFontobject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath ("ui_damage_font_combo"));
			Transform font = damageFontobject.transform.FindChild("ui_damage_font_combo_count");
			DamageFontCombo damagefontcombo = font.gameObject.AddComponent<DamageFontCombo>();
			
			damageFontobject.transform.parent = _fontRootDamage;
			damageFontobject.transform.localPosition = new Vector3(0,0,0);
			damageFontobject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// The target's world position is used as the local position under the damage root.
			damageFontobject.transform.localPosition = target.gameObject.transform.position;
			
			string curColorKey = TableBattleAssist.GetExpectComboColorString(comboCount);
			if (curColorKey.Equals(prevColorKey) == false) {
				prevScale.x += _comboCountAddScale;
				prevScale.y += _comboCountAddScale;
				
				font.localScale = prevScale;
				
				prevColorKey = curColorKey;
			}
			font.localScale = prevScale;

			damagefontcombo.SetComoCountData(comboCount, prevColorKey);
			damagefontcombo.RunComboCount();

			return _comboCountPlayTime;
		}

		/// <summary>
		/// Font-size variant with the same caller-owned state. A prevFontSize of 0 is first seeded
		/// from the prefab label's size, then the step is added and the result capped at
		/// _comboCountMaxFontSize. prevColorKey only advances when the label is found.
		/// </summary>
		public float PrintComboCount(CreatureActivation target, int comboCount, ref int prevFontSize, ref string prevColorKey) {
			GameObject damageFontobject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath ("ui_damage_font_combo"));
			Transform font = damageFontobject.transform.FindChild("ui_damage_font_combo_count");
			DamageFontCombo damagefontcombo = font.gameObject.AddComponent<DamageFontCombo>();
			
			damageFontobject.transform.parent = _fontRootDamage;
			damageFontobject.transform.localPosition = new Vector3(0,0,0);
			damageFontobject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			damageFontobject.transform.localPosition = target.gameObject.transform.position;
			
			string curColorKey = TableBattleAssist.GetExpectComboColorString(comboCount);
			if (curColorKey.Equals(prevColorKey) == false) {
				UILabel prevLabel = font.FindChild("txt_combo_count").GetComponent<UILabel>();
				if (prevLabel != null) {
					if (prevFontSize == 0) {
						prevFontSize = prevLabel.fontSize;
					}

					prevFontSize += _comboCountAddFontSize;
					if (prevFontSize > _comboCountMaxFontSize) {
						prevFontSize = _comboCountMaxFontSize;
					}
					prevLabel.fontSize = prevFontSize;
					
					prevColorKey = curColorKey;
				}			
			}

			damagefontcombo.SetComoCountData(comboCount, prevColorKey);
			// Must follow SetComoCountData, which locates the label. The size is applied on every
			// call, even when the color key did not change.
			damagefontcombo.SetFontSize(prevFontSize);
			damagefontcombo.RunComboCount();

			return _comboCountPlayTime;
		}
		#endregion
		
		#region AttackDamage
		
		public void PrintAttackDamage(NormalDamage damage, Vector3 position, bool isPierce = false, bool isCritical = false) {
			if (damage == null) return;
            GameObject damageFontobject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_damage_font_anim_test"));
			DamageFontAnim damagefontanim = damageFontobject.AddComponent<DamageFontAnim>();
			
			damageFontobject.transform.parent = _fontRootDamage;
			damageFontobject.transform.localPosition = position;
			damageFontobject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// For a big boss target the number moves to the midpoint between attacker and target;
			// pierce damage keeps the given position.
			if (isPierce == false && damage.target.GetComponent<CreatureGameData>().creatureType == CreatureType.BigBossNPC) {
				SetDamagePosition(damageFontobject, damage, 0.5f);
			}

			DamageFontType damageFontType = DamageFontType.None;
						
			float calValue = 0.0f;
			if (isPierce == true) {
				calValue = damage.GetPierceDamage();
			}
			else {
				calValue = damage.GetAttackDamage();
			}

			// The font type comes from comparing base and final damage. With a base of 100, a
			// final 130 gives TypePlus, 70 gives TypeMinus and 100 gives TypeDefault; the type
			// picks the prefab child name below.
			if (damage.GetBaseDamage() < calValue) {
				damageFontType = DamageFontType.TypePlus;
			}
			else if (damage.GetBaseDamage() > calValue) {
				damageFontType = DamageFontType.TypeMinus;
			}
			else {
				damageFontType = DamageFontType.TypeDefault;
			}


			string strFontObjName = GeFontObjectName(damageFontobject, damageFontType, damage.attacker.gameObject, damage.target.gameObject);
			damagefontanim.SetFontData(damage.attacker.elemental, damage.GetBaseDamage(), calValue, strFontObjName, isCritical);
			damagefontanim.RunFontAnimation(1.0f);
		}

		public void PrintBigbossJumpDamage(CreatureActivation attacker, CreatureActivation target, float resultDamage) {
            GameObject damageFontobject = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_damage_font_anim_test"));
			DamageFontAnim damagefontanim = damageFontobject.AddComponent<DamageFontAnim>();
			
			damageFontobject.transform.parent = _fontRootDamage;
			damageFontobject.transform.localPosition = target.transform.position;
			damageFontobject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			string strFontObjName = GeFontObjectName(damageFontobject, DamageFontType.TypeDefault, attacker.gameObject, target.gameObject);
			// A color prefix is passed as the first argument instead of an elemental type. Base
			// and final values are equal, which fits the default type.
			damagefontanim.SetFontData("[ff0000]", resultDamage, resultDamage, strFontObjName, false);
			damagefontanim.RunFontAnimation(1.0f);
		}

		#endregion

		
		#region private
		
		/// <summary>
		/// Maps a font type and the attack side to a child name: Plus to T, Minus to B, Default to
		/// N, each with L or R. With both objects null it returns "DamageFont_NR", but with exactly
		/// one null the position reads throw. Any other type returns an empty string.
		/// </summary>
		private string GeFontObjectName(GameObject damageFontObject, DamageFontType damageFontType, GameObject attacker, GameObject defender) {

			if (null == attacker && null == defender) {
				return "DamageFont_NR";
			}

			Vector3 direction = attacker.transform.position - defender.transform.position;
			direction.Normalize();
		
			// pos is the attacker moved by attackDistance toward the defender. With the attacker
			// at x 5 and the defender at x 2, pos.x is below 5 and the left variant is chosen,
			// given a positive attackDistance. Equal x values keep the right variant.
			Vector3 pos = attacker.transform.position - direction * GameHandler.direction.attackDistance;
			
			bool isDamageLeft = false;
			
			if (pos.x < attacker.transform.position.x) {
				isDamageLeft = true;
			}
			else if (pos.x > attacker.transform.position.x) {
				isDamageLeft = false;
			}       
											
			string resultObjectName = string.Empty;		
			
			switch(damageFontType) {
			case DamageFontType.TypePlus:
				{	
					if (isDamageLeft == true) {
						resultObjectName = "DamageFont_TL";
					}
					else {
						resultObjectName = "DamageFont_TR";
					}
				}
				break;
			case DamageFontType.TypeMinus:
				{
					if (isDamageLeft == true) {
						resultObjectName = "DamageFont_BL";
					}
					else {
						resultObjectName = "DamageFont_BR";
					}
				}
				break;
			case DamageFontType.TypeDefault:
				{
					if (isDamageLeft == true) {
						resultObjectName = "DamageFont_NL";
					}
					else {
						resultObjectName = "DamageFont_NR";
					}
				}
				break;
			}
											
			
			return resultObjectName;
		}

		private void SetDamagePosition(GameObject damageFontobject, NormalDamage damage, float gap) {
			// Each listed direction uses the same formula: attacker position plus gap times the
			// vector to the target, so a gap of 0.5 gives the midpoint. A direction that is not
			// listed leaves the attacker's position.
			Vector3 direction = damage.target.transform.position - damage.attacker.transform.position;
			Vector3 resultPos = damage.attacker.transform.position;
			
			switch(damage.attackDir) {
			case AttackDir.Bottom:
				resultPos += direction * gap;
				break;
			case AttackDir.Left:
				resultPos += direction * gap;
				break;
			case AttackDir.BottomLeft:
				resultPos += direction * gap;
				break;
			case AttackDir.TopLeft:
				resultPos += direction * gap;
				break;
			case AttackDir.Right:
				resultPos += direction * gap;
				break;
			case AttackDir.BottomRight:
				resultPos += direction * gap;
				break;
			case AttackDir.TopRight:
				resultPos += direction * gap;
				break;
			case AttackDir.Top:
				resultPos += direction * gap;
				break;
			}
			
			damageFontobject.transform.localPosition = resultPos;
		}

		#endregion	
	}
}
