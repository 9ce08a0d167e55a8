using System;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// One entry of the recipe list, named after its recipe so that it can be clicked by uid.
    /// </summary>
    public class UIRecipeButton : MonoBehaviour
    {
        [SerializeField] private Text _name;

        private Button _button;
        private string _title;

        public void Set(string uid, string title, Action onClick)
        {
            name = uid;
            _title = title;
            _name.text = title;
            if (_button == null)
            {
                _button = GetComponent<Button>() ?? gameObject.AddComponent<Button>();
            }

            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(() => onClick());
        }

        public void Select(bool selected)
        {
            _name.text = selected ? "> " + _title : _title;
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
