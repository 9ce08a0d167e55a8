using UnityEngine;

namespace Survival.Widgets
{
    /// <summary>
    /// The shared picture that follows a dragged cell; the backpack window switches it on once.
    /// </summary>
    public class UIDragItem : MonoBehaviour
    {
    }
}
