/*
 * Lists processor kinds; None is zero and the others count up from one.
 */
namespace Creatures
{
    public enum ProcessorType
    {
        None = 0,
		Test,
        InGame,
		InGamePvP,
		InGameReplay,
		InGameTutorial,
    }
}
