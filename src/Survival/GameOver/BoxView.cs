using UnityEngine;

namespace Survival.GameOver
{
    /// <summary>
    /// One box of the boxes window.
    /// </summary>
    public class BoxView : MonoBehaviour
    {
    }
}
