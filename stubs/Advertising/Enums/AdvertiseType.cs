// Stand-in for the ad SDK's ad kinds.
namespace Advertising.Enums
{
    public enum AdvertiseType
    {
        Video,
        Vast
    }
}
