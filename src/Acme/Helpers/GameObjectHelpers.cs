/*
 * Extension methods that switch a component's whole game object on or off, including its other
 * components.
 */
using UnityEngine;

namespace Acme.Helpers
{
    public static class GameObjectHelpers
    {
        public static void Activate(this Component component)
        {
            component.gameObject.SetActive(true);
        }

        public static void Deactivate(this Component component)
        {
            component.gameObject.SetActive(false);
        }
    }
}
