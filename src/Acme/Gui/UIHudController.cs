using UnityEngine;

namespace Acme.Gui
{
    /// <summary>
    /// The HUD's top object; pop-ups are attached under it, above the interface.
    /// </summary>
    public class UIHudController : MonoBehaviour
    {
    }
}
