// Stand-in for the ad SDK's banner positions.
namespace Advertising.Enums
{
    public enum BannerPosition
    {
        Top,
        MIDDLE_BOTTOM
    }
}
