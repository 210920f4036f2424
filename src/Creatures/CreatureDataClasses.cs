namespace Creatures
{
    // 명확한 분류가 되어 있진 않으나 가드, 피해 증가, 피해 감소 등 전투력에 영향을 주는 데이터가 포함된 자료형
    public class BuffData
    {
        public float _attack;
        public float _defense;
        public int   _critical;
        public float _damageIncrease;
        public float _damageReduce;

        public void ResetData()
        {
            _attack = 0;
            _defense = 0;
            _critical = 0;
            _damageIncrease = 0;
            _damageReduce = 0;
        }

        /// <summary>
        /// Clamps negative buff totals to zero, so debuffs can never take a stat below its base
        /// value.
        /// </summary>
        public void CheckRelease()
        {
            if (_attack < 0) { _attack = 0; }
            if (_defense < 0) { _defense = 0; }
            if (_critical < 0) { _critical = 0; }
            if (_damageIncrease < 0) { _damageIncrease = 0; }
            if (_damageReduce < 0) { _damageReduce = 0; }
        }
    }

    // TurnData와 같이 고도화 되어 있지 않은 상태이지만 루틴상 같이 사용하다보니 이번 기회에 클래스로 분리
    public class CreatureTurnData
    {
        private float _hp;
    }
}
