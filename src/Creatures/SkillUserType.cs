/*
 * Lists skill user kinds: Player at zero, then EnemyAI and EnemyPvP.
 */
namespace Creatures
{
    public enum SkillUserType
    {
        Player = 0,
        EnemyAI,
        EnemyPvP,
    }
}
