/*
 * Names the two states of the upgrade request view, starting at zero.
 */
namespace Creatures
{
    public enum RequestUpgradeViewState
    {
        ReceivedList = 0,
        SelectSupport,
    }
}
