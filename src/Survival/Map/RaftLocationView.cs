using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map
{
    /// <summary>
    /// The raft's location, whose button is labelled with the way into the game.
    /// </summary>
    public class RaftLocationView : LocationView
    {
        [SerializeField] private Text _buttonName;

        public void SetButtonName(string uid)
        {
            _buttonName.text = uid;
        }
    }
}
