using Things.Models;
using UnityEngine;

namespace InteractableDescription.Views
{
    /// <summary>
    /// Rides on a drag cell and knows which item the cell shows, so the item's description can be
    /// looked up from the cell; null while the cell is empty.
    /// </summary>
    public class ItemObjectDescription : MonoBehaviour
    {
        public Item Item { get; private set; }

        public void SetItem(Item item)
        {
            Item = item;
        }
    }
}
