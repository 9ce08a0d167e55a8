using UnityEngine;

namespace Survival.Views.PrimitiveView.Models
{
    /// <summary>
    /// One "item received" notice for the HUD: an icon and its line, e.g. "+25 Dublon".
    /// </summary>
    public class ItemAdd
    {
        public readonly Sprite Icon;
        public readonly string Text;

        public ItemAdd(Sprite icon, string text)
        {
            Icon = icon;
            Text = text;
        }
    }
}
