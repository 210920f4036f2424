/*
 * Numbers the tutorial views, with None at minus one and the five views from zero to four.
 */
namespace Creatures
{
    public enum TutorialUINo
    {
        None = -1,
        MainUIView = 0,                 // MainUIView
        CreatureContentsView = 1,       // CreatureContentsView
        RegionListViewer = 2,           // RegionListViewer
        ShopMainView = 3,               // ShopMainView
        FriendListViewer = 4,           // FriendListViewer
    }
}
