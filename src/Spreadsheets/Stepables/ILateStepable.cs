namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Something advanced once per frame after every IStepable has stepped; IsPaused tells the
    /// driver it may skip the step.
    /// </summary>
    public interface ILateStepable
    {
        bool IsPaused { get; }
        void LateStep();
    }
}
