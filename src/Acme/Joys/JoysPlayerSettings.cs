using UnityEngine;

namespace Acme.Joys
{
    /// <summary>
    /// The asset that holds the player's input, shared by the HUD's controls and the controllers.
    /// </summary>
    [CreateAssetMenu(menuName = "Acme/JoysPlayerSettings", fileName = "JoysPlayerSettings")]
    public class JoysPlayerSettings : ScriptableObject
    {
        [SerializeField] private JoysPlayer _joys = new JoysPlayer();

        public JoysPlayer Joys => _joys;
    }
}
