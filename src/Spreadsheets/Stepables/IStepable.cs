/*
 * Contract for objects advanced by repeated Step calls, which can report being paused.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;

namespace Spreadsheets.Stepables
{
    public interface IStepable
    {
        bool IsPaused { get; }
        void Step();
    }
}
