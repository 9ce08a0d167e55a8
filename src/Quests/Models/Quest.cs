using System;

namespace Quests.Models
{
    /// <summary>
    /// A started quest, by uid ("Tutorial03" is the quest of tutorial step 3).
    /// </summary>
    [Serializable]
    public class Quest
    {
        public string Uid;
    }
}
