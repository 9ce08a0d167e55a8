using Survival.Signals;

namespace Survival
{
    /// <summary>
    /// Something the HUD action button can do now (fish, drink, build ...). Of the actual ones the
    /// highest Priority wins; Icon is shown on the button and Check makes it blink.
    /// </summary>
    public interface IActivity
    {
        int Priority { get; }
        string Icon { get; }
        bool IsActual(ScreenState opened);
        bool Check();
        void Act();
    }
}
