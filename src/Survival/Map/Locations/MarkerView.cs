using Markers.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map.Locations
{
    /// <summary>
    /// A marker on screen: its icon over the marked position, and a button when the marker can be
    /// clicked.
    /// </summary>
    public class MarkerView : MonoBehaviour
    {
        [SerializeField] private Text _icon;
        [SerializeField] private Button _button;

        public void Set(Marker marker)
        {
            transform.position = marker.Position;
            _icon.text = marker.Icon;
            _button.onClick.RemoveAllListeners();
            _button.gameObject.SetActive(marker.OnClick != null);
            if (marker.OnClick != null)
                _button.onClick.AddListener(() => marker.OnClick());
        }
    }
}
