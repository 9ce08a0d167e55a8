// Stand-in for the ad SDK's result enum. The project's callers use several names for the same
// outcome (Success/Finished/Done for a shown ad, Failed/UnSuccess/NotAvailable/NotConnected for an
// ad that could not be shown), so those names share a value.
namespace Advertising.Enums
{
    public enum Result
    {
        Success = 0,
        Finished = Success,
        Done = Success,
        Failed = 1,
        UnSuccess = Failed,
        NotAvailable = Failed,
        NotConnected = Failed,
        NeedShow = 3
    }
}
