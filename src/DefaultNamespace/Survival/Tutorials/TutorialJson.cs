using System;

namespace DefaultNamespace.Survival.Tutorials
{
    /// <summary>
    /// The saved tutorial progress: the current step and whether the tutorial is over.
    /// </summary>
    [Serializable]
    public class TutorialJson
    {
        public int Step;
        public bool IsTutorialDone;
    }
}
