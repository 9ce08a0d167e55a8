using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// Data asset whose entries can be dropped and filled again (for example from a download).
    /// </summary>
    public abstract class DownloadableScriptableObject : ScriptableObject
    {
        public abstract void Clear();
    }
}
