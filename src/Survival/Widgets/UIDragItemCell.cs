using System;
using Containers;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// One cell of a storage grid: the thing's icon name and count (hidden while empty), a mark
    /// while it is selected.
    /// Listen renames the cell "{storage}.{index}" (storage: the last part of the storage's uid,
    /// e.g. Backpack.3, Belt.0, Input.1) and puts its Button on it, so a click picks or drops on
    /// that slot.
    /// </summary>
    public class UIDragItemCell : MonoBehaviour
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Text _thing;
        [SerializeField] private Text _quantity;
        [SerializeField] private Text _selection;

        private Button _button;

        public void Set(string icon, string quantity, float durability)
        {
            _icon.sprite = UISupport.GetSprite(icon);
            _thing.text = icon;
            _quantity.text = quantity;
            _thing.gameObject.SetActive(true);
            _quantity.gameObject.SetActive(true);
        }

        public void Clear()
        {
            _icon.sprite = null;
            _thing.text = string.Empty;
            _quantity.text = string.Empty;
            _thing.gameObject.SetActive(false);
            _quantity.gameObject.SetActive(false);
            Deselect();
        }

        public void Select()
        {
            _selection.text = "selected";
            _selection.gameObject.SetActive(true);
        }

        public void Deselect()
        {
            _selection.gameObject.SetActive(false);
        }

        public void Listen(int index, Action<int, IStorage> onClick, Action<int, IStorage> onDrag, UIDragItem dragItem, IStorage storage)
        {
            var uid = storage.Uid ?? "Cell";
            name = uid.Substring(uid.LastIndexOf('.') + 1) + "." + index;
            if (_button == null)
            {
                _button = GetComponent<Button>() ?? gameObject.AddComponent<Button>();
            }

            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(() => onClick(index, storage));
        }

        public void Unlisten()
        {
            if (_button != null)
            {
                _button.onClick.RemoveAllListeners();
            }
        }
    }
}
