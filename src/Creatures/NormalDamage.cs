/*
 * Computes one normal hit between two creatures. A constructor or ReBakeDamage sets the attacker,
 * target and direction, and BakeDamage fills the rate slots indexed by Order (elemental, defense,
 * critical roll, combo and leader bonuses). The Get*Damage methods then combine those rates with
 * the attacker's attack and the target's defense as read at call time, and the Apply* methods pass
 * the result to the target's DecreaseHP. The pierce, attack and counter results have a floor of 1,
 * while an evasion gives 0 for the attack and base values.
 */
using UnityEngine;


namespace Creatures
{
	public class NormalDamage : CreatureDamageBase 
	{
		/// <summary>
		/// BaseDamage is -1 and is never used as a slot. Combo through LeaderDamageReduce map to
		/// _rates indexes 0 to 6, and Count (7) sets the list size.
		/// </summary>
		public enum Order
		{
			BaseDamage = -1,
			Combo,
			Pierce,
			Elemental,
			TargetDefense,
			Critical,
			LeaderDamageIncrease,
			LeaderDamageReduce,
			
			Count
		}

		protected AttackDir 			_attackDir 	= AttackDir.Start;
		public  AttackDir attackDir		{ get { return _attackDir; } }
		/// <summary>
		/// Maps a direction value d to 7 - d, so Left (3) becomes Right (4) and TopLeft (0) becomes
		/// BottomRight (7).
		/// </summary>
		public  AttackDir reverseDirection { get { return (AttackDir)(7 - (int)_attackDir); } }
		
		private CreatureActivation		_pierceParent;
		public  CreatureActivation pierceParent	{ get { return _pierceParent; } }

		private bool	_isCounter			= false;
		public  bool isCounter 	{ get { return _isCounter; } }

		private bool	_isCritical			= false;
		public  bool isCritical { get { return _isCritical; } }

		private bool	_isEvasion			= false;
		public  bool isEvasion 	{ get { return _isEvasion; } }
		
		private bool	_isPlayerAI			= false;
		public  bool isPlayerAI	{ get { return _isPlayerAI; } }

		public NormalDamage()
		{
			Initialize();
		}

		/// <summary>
		/// The copy takes _isCritical before rebaking, and isTest=true skips the random roll, so it
		/// keeps the original's critical result unless the game rule forces one.
		/// </summary>
		public NormalDamage(NormalDamage origin)
		{
			Create(origin._attacker, origin._target);
			_pierceParent       = origin._pierceParent;
			_isCritical         = origin._isCritical;
			BakeDamage(origin._attackDir, origin._pierceParent, origin._isCounter, origin._isEvasion, origin._isPlayerAI, true);
		}

		public NormalDamage(CreatureActivation attacker, CreatureActivation target, CreatureActivation pierceParent, AttackDir direction, bool isCounter)
		{
			Create(attacker, target);
			_pierceParent = pierceParent;
			
			BakeDamage(direction, pierceParent, isCounter, false, false, false);
		}

		public NormalDamage(CreatureActivation attacker, CreatureActivation target, AttackDir direction, bool isCounter, bool isEvasion, bool isPlayerAI, bool isTest)
		{
			Create(attacker, target);
			
			BakeDamage(direction, null, isCounter, isEvasion, isPlayerAI, isTest);
		}

        public float comboRate      { get { return _rates[(int)Order.Combo]; } }
        public float elementalRate  { get { return _rates[(int)Order.Elemental]; } }
		
		public override void Dispose()
		{
			base.Dispose();
			_pierceParent = null;
		}
		
		/// <summary>
		/// Reuses this instance. _isCritical is cleared here because Initialize does not reset it,
		/// so the new roll starts from false.
		/// </summary>
		public void ReBakeDamage(CreatureActivation attacker, CreatureActivation target, CreatureActivation pierceParent, AttackDir direction, bool isCounter)
		{
			Create(attacker, target);
			_pierceParent = pierceParent;
			_isCritical = false;
			
			BakeDamage(direction, pierceParent, isCounter, false, false, false);
		}
		
		/// <summary>
		/// Sets all seven slots to 1, then zeroes TargetDefense and LeaderDamageReduce, which act
		/// as a subtraction and a reduction fraction rather than as multipliers.
		/// </summary>
		private void Initialize()
		{
			Init((int)Order.Count);
			_rates[(int)Order.Combo] 				= 1f;
			_rates[(int)Order.TargetDefense]		= 0f;
			_rates[(int)Order.LeaderDamageIncrease]	= 1f;
			_rates[(int)Order.LeaderDamageReduce]	= 0f;
		}
		
		private void BakeDamage(AttackDir attackDir, CreatureActivation pierceTarget, bool isCounter, bool isEvasion, bool isPlayerAI, bool isTest)
		{
			Initialize();

			// Without a target, only the default rates are set.
			if (null == _target)
				return;

			_attackDir 	= attackDir;
			_baseDamage	= _attacker.attack;
			_isCounter	= isCounter;
			_isEvasion	= isEvasion;

			// An evasion stops here, so elemental, defense, critical and combo are never computed,
			// and the attack result is 0.
			if (isEvasion)
				return;
			
			_rates[(int)Order.Elemental]		= GetElementalRate(_attacker.elemental, _target.elemental); 
			_rates[(int)Order.TargetDefense]	= _target.defense; 
			
			// The critical roll happens only for a direct, non-test, non-counter, non-pierce hit.
			// With critical 2500, a roll of 1800 crits, while a roll of 3000 or 0 does not.
			if (false == isTest && false == isCounter && null == pierceTarget)
			{
				int rand = Util.GetRandomInGame(0, 10000);
				if (rand != 0 && _attacker.critical != 0 && _attacker.critical >= rand)
					_isCritical = true;
			}

			if (GameHandler.gameRule._isEnableCriticalDamage)
				_isCritical = true;
			
			UpdateCombo();
		}

		/// <summary>
		/// A combo above 1 looks up a table rate, while 0 or 1 keeps 1. The leader increase applies
		/// only when the attacker's activeCombo is at most the target's combo and the increase is
		/// at least 1.
		/// </summary>
		public void UpdateCombo()
		{
			float comboRate = 1f;
			int targetCombo = 0;
			if (null != target)
			{
				targetCombo = target.comboPoint;
				if (targetCombo > 1)
					comboRate = TableBattleAssist.GetComboRate(targetCombo);
			}
			_rates[(int)Order.Combo] 				= comboRate; 
			
			if (_attacker.GetCreatureskill().activeCombo <= targetCombo && _attacker.leaderBuffData._damageIncrease >= 1f)
				_rates[(int)Order.LeaderDamageIncrease]	= _attacker.leaderBuffData._damageIncrease;
			
			_rates[(int)Order.LeaderDamageReduce]	= _target.leaderBuffData._damageReduce;
		}
		
		/// <summary>
		/// Uses the attacker's attack at call time, not the _baseDamage captured in BakeDamage.
		/// </summary>
		public float GetBaseDamage()
		{
			if (_isEvasion)
				return 0f;
		
			float result = 0f;
			result = _attacker.attack * _rates[(int)Order.Combo];
			return result;
		}

		/// <summary>
		/// Ignores combo, leader increase and critical, halves the result and does not truncate it.
		/// With attack 100, elemental 1, defense 40 and reduce 0, the result is 30.
		/// </summary>
		public float GetPierceDamage()
		{
			float result = 0f;
			
			result = (_attacker.attack * _rates[(int)Order.Elemental]) - _target.defense;
			result *= 0.5f;
			result *= (1f - _rates[(int)Order.LeaderDamageReduce]);
			
			if( 0 >= result ) 
				result = 1f;
			
			return result;
		}

		/// <summary>
		/// With attack 100, combo 1.5, elemental 2, defense 50, increase 1 and reduce 0.5, the
		/// steps give 150, 300, 250, 250 and then 125. A critical multiplies that by the table's
		/// rate and truncates.
		/// </summary>
		public float GetAttackDamage()
		{
			if (_isEvasion)
				return 0f;
			
			float result = 0f;
			float attack 		= 0f;
			float combo			= 0f;
			float elem			= 0f;
			float defense		= 0f;
			float leader		= 0f;

			attack 		= (int)_attacker.attack;
			combo		= attack  	* _rates[(int)Order.Combo];
			elem		= combo   	* _rates[(int)Order.Elemental];
			defense		= elem    	- _target.defense;
			leader		= defense 	* _rates[(int)Order.LeaderDamageIncrease];

			result = (int)(leader * (1f - _rates[(int)Order.LeaderDamageReduce]));

			if (_isCritical)
				result = (int)(result * TableInitData.GetDefaultCriticalRate(1));
			
			if( 0 >= result ) 
				result = 1f;

			return result;
		}
		
		/// <summary>
		/// Works like the attack formula but without combo, leader increase or critical, and the
		/// result is truncated to a whole number.
		/// </summary>
		public float GetCounterDamage()
		{
			float result = 0f;
			result = _attacker.attack * _rates[(int)Order.Elemental] - _target.defense;
			result = (int)(result * (1f - _rates[(int)Order.LeaderDamageReduce]));
			if (0f >= result) 
				result = 1f;
			
			return result;
		}
		
		public void ApplyAttackDamage()
		{
			_target.DecreaseHP(GetAttackDamage());
		}
		
		public void ApplyPierceDamage()
		{
			_target.DecreaseHP(GetPierceDamage());
		}
		
		public void ApplyCounterDamage()
        {
            _target.DecreaseHP(GetCounterDamage());
		}
	}
}
