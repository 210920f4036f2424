namespace Creatures
{
    public enum RaceType
    {
        None        = 0,
        
        // 생명체 종족
        Beast,      // 짐승
        Devil,      // 악마
        Dragon,     // 드래곤
        Fairy,      // 요정
        God,        // 신
        Human,      // 인간
        Material,   // 물질
        Spirit,     // 영혼
        RaidKey,    // 레이드의 열쇠
        Machine,    // 전기기계
        
        /// <summary>
        /// Count is 11, one past Machine (10); add new races above it.
        /// </summary>
        Count,
    }
}
