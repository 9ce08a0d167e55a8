/*
 * One cell widget. Set shows the icon, count, name and count color. Clear hides the icon and
 * empties both texts but keeps the last count color.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDropContainerCell : MonoBehaviour {
    [SerializeField] private Image _icon;
    [SerializeField] private Text _count;
    [SerializeField] private Text _name;

    public void Set(Sprite sprite, int count, string name, Color countColor) {
        _icon.enabled = true;
        _icon.sprite = sprite;
        _count.text = count.ToString();
        _name.text = name;
        _count.color = countColor;
    }

    public void Clear() {
        _icon.enabled = false;
        _count.text = string.Empty;
        _name.text = string.Empty;
    }
}
