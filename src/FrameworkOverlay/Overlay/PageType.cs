/*
 * Lists the overlay's pages: achievements, achievement detail, game detail, friends.
 */
namespace FrameworkOverlay
{
    public enum PageType
    {
        Achievements,
        AchievementDetail,
        GameDetail,
        Friends
    }
}
