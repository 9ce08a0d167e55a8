using System.Collections.Generic;
using Zenject;

namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Steps every bound IStepable on Tick and every ILateStepable on LateTick, once a frame,
    /// skipping those that report IsPaused.
    /// </summary>
    public class StepablesDriver : ITickable, ILateTickable
    {
        private readonly List<IStepable> _stepables;
        private readonly List<ILateStepable> _lateStepables;

        public StepablesDriver(List<IStepable> stepables, List<ILateStepable> lateStepables)
        {
            _stepables = stepables;
            _lateStepables = lateStepables;
        }

        public void Tick()
        {
            foreach (var stepable in _stepables)
            {
                if (stepable.IsPaused)
                    continue;
                stepable.Step();
            }
        }

        public void LateTick()
        {
            foreach (var stepable in _lateStepables)
            {
                if (stepable.IsPaused)
                    continue;
                stepable.LateStep();
            }
        }
    }
}
