/*
 * Popup that shows an upper-cased description and can be reparented under either the scene's
 * UIHudInterface or its UIHudController, each found with FindObjectOfType.
 */
using Acme.Gui;
using DefaultNamespace.Survival.Islands.Windows.View;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class NoBoatWindow : UIPopupWindow1Button
    {
        [SerializeField] private Text _description;

        public void SetTextDescription(string text)
        {
            _description.text = text.ToUpper();
        }

        public void SetNormalTransform()
        {
            transform.parent = FindObjectOfType<UIHudInterface>().transform;
        }

        public void SetPopupTransofrm()
        {
            transform.parent = FindObjectOfType<UIHudController>().transform;
        }
    }
}
