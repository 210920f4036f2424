/*
 * Holds the attacker, target, base damage and a list of rate multipliers for damage types such as
 * NormalDamage, which index _rates by their own order and call Create and Init. GetElementalRate
 * picks the battle table column for the defender's element and the row for the attacker's element.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Creatures
{
	public class CreatureDamageBase : System.IDisposable
	{
		protected CreatureActivation	_attacker;
		protected CreatureActivation	_target;

		protected float					_baseDamage;
		public float baseDamage	{ get { return _baseDamage; } }

		protected List<float>			_rates	= new List<float>();


		public CreatureDamageBase()
		{
		}
		
		public CreatureActivation attacker
		{
			get { return _attacker; }
		}

		public CreatureActivation target
		{
			get { return _target; }
		}

		public virtual void Dispose()
		{
			_attacker = null;
			_target = null;
			_rates.Clear();
		}

		/// <summary>
		/// Reuses existing slots rather than reallocating: the first count entries become 1, and
		/// any entries past count keep their old values.
		/// </summary>
		protected void Init(int count)
		{
			_baseDamage = 0f;
			
			for (int i = 0; i < count; i++)
			{
				if (_rates.Count > i)
					_rates[i] = 1f;
				else
					_rates.Add(1f);
			}
		}
		
		protected virtual void Create(CreatureActivation attacker, CreatureActivation target)
		{
			_attacker = attacker;
			_target = target;
		}

		/// <summary>
		/// A defender element with no case here gives 1, which leaves damage unchanged when used as
		/// a multiplier.
		/// </summary>
		public static float GetElementalRate(ElementalType attackerElem, ElementalType defenderElem)
		{
			switch (defenderElem)
			{
			case ElementalType.Dark		: return TableBattleAssist.GetvsDark((int)attackerElem);
			case ElementalType.Fire		: return TableBattleAssist.GetvsFire((int)attackerElem);
			case ElementalType.Forest	: return TableBattleAssist.GetvsForest((int)attackerElem);
			case ElementalType.Light	: return TableBattleAssist.GetvsLight((int)attackerElem);
			case ElementalType.Neutral	: return TableBattleAssist.GetvsNeutral((int)attackerElem);
			case ElementalType.Water	: return TableBattleAssist.GetvsWater((int)attackerElem);
			}

			// Reached only when defenderElem matches none of the six cases above.
			return 1f;
		}
	}
}
