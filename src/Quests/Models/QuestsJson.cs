using System;
using System.Collections.Generic;

namespace Quests.Models
{
    /// <summary>
    /// The saved quest state.
    /// </summary>
    [Serializable]
    public class QuestsJson
    {
        public List<Quest> Started = new List<Quest>();
    }
}
