using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// The player's statuses as data (Resources/PlayerStatusSettings.json): each one's maximum,
    /// start value, run-down period and alert steps. The scene binds every entry as a Status.
    /// </summary>
    [CreateAssetMenu(menuName = "Game Data/PlayerStatusSettings", fileName = "PlayerStatusSettings")]
    public class PlayerStatusSettings : ScriptableObject
    {
        public Status[] Statuses = new Status[0];
    }
}
