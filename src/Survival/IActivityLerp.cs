namespace Survival
{
    /// <summary>
    /// An activity that is charged while the action button is held: Act on press, Press each held
    /// frame returns the power 0..1, Release when let go. While IsUse, no other activity is taken.
    /// </summary>
    public interface IActivityLerp : IActivity
    {
        bool IsUse();
        float Press();
        void Release();
        void NotActual();
    }
}
