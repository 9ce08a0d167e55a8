using UnityEngine;

namespace Acme.Gui
{
    /// <summary>
    /// The HUD's interface layer; windows are attached under it when they open.
    /// </summary>
    public class UIHudInterface : MonoBehaviour
    {
    }
}
