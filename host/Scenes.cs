using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scene table: for each scene, its MonoInstallers (added on the SceneContext object), its
    /// ScriptableObjectInstallers (filled from Resources/TypeName.json) and the few root objects that
    /// the code finds in the scene. Types are named as in src (looked up in the Program assembly).
    /// </summary>
    public static class Scenes
    {
        public const string ProjectInstaller = "Installers.ProjectInstaller";

        public sealed class Scene
        {
            public string[] MonoInstallers = new string[0];
            public string[] ScriptableObjectInstallers = new string[0];
            public Action Roots = () => { };
        }

        public static readonly Dictionary<string, Scene> Table = new Dictionary<string, Scene>
        {
            ["Game"] = new Scene
            {
                MonoInstallers = new[] { "Installers.GameInstaller", "Installers.SurvivalInstaller" },
                ScriptableObjectInstallers = new[] { "Installers.GameDataInstaller" },
                Roots = () =>
                {
                    var player = Root("Player", "Survival.Views.Movement");
                    player.tag = "Player";
                    player.AddComponent<CharacterController>();
                    Root("UIHudController", "Acme.Gui.UIHudController");
                    Root("UIHudInterface", "Acme.Gui.UIHudInterface");
                    ExitTrigger(Root("ExitFromScene", "ExitFromScene"), 340f);
                    var promo = Root("CrossPromoManager", "Plugins.Extensions.CrossPromoModule.CrossPromoManager");
                    // The promo banner's button, wired in the scene to the first app's link, shown once the
                    // manager IsLoaded.
                    var banner = new GameObject("_crossPromo");
                    banner.transform.SetParent(promo.transform);
                    var manager = promo.GetComponent<Plugins.Extensions.CrossPromoModule.CrossPromoManager>();
                    banner.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => manager.UserClickOnCrossPromo(0));
                    banner.SetActive(false);
                    manager.StartCoroutine(ShowWhenLoaded(manager, banner));
                    // The menu toggle (SwitchPanels on a Toggle) with its Menu and Panel, wired in the scene.
                    var toggle = new GameObject("SwitchPanels");
                    toggle.AddComponent<UnityEngine.UI.Toggle>();
                    var switcher = toggle.AddComponent<SwitchPanels>();
                    switcher.Menu = Child(toggle, "Menu");
                    switcher.Panel = Child(toggle, "Panel");
                    switcher.OnToggleClick(false);
                }
            },
            ["Map"] = new Scene
            {
                MonoInstallers = new[] { "Installers.MapInstaller" },
                ScriptableObjectInstallers = new[] { "Installers.GameDataInstaller" }
            },
            ["GameOver"] = new Scene
            {
                MonoInstallers = new[] { "Installers.GameOverInstaller" },
                ScriptableObjectInstallers = new[] { "Installers.GameOverSettingsInstaller" },
                Roots = () =>
                {
                    Root("UIHudController", "Acme.Gui.UIHudController");
                    Root("UIHudInterface", "Acme.Gui.UIHudInterface");
                }
            }
        };

        public static Type Find(string typeName)
        {
            var type = Type.GetType(typeName + ", Program");
            if (type == null) throw new InvalidOperationException("type " + typeName + " not found in src");
            return type;
        }

        private static GameObject Root(string name, string componentType)
        {
            var go = new GameObject(name);
            go.AddComponent(Find(componentType));
            return go;
        }

        private static IEnumerator ShowWhenLoaded(Plugins.Extensions.CrossPromoModule.CrossPromoManager promo, GameObject banner)
        {
            while (!promo.IsLoaded)
                yield return null;
            banner.SetActive(true);
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.AddComponent<UnityEngine.UI.Text>().text = name;
            return go;
        }

        /// <summary>The map edge: four trigger boxes on one object covering everything farther than
        /// `edge` from the origin along x or z, so the player swimming out touches it.</summary>
        private static void ExitTrigger(GameObject go, float edge)
        {
            const float far = 100000f;
            var outer = (far - edge) / 2f + edge;
            Box(go, new Vector3(outer, 0f, 0f), new Vector3(far - edge, far, far * 2f));
            Box(go, new Vector3(-outer, 0f, 0f), new Vector3(far - edge, far, far * 2f));
            Box(go, new Vector3(0f, 0f, outer), new Vector3(edge * 2f, far, far - edge));
            Box(go, new Vector3(0f, 0f, -outer), new Vector3(edge * 2f, far, far - edge));
        }

        private static void Box(GameObject go, Vector3 center, Vector3 size)
        {
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = center;
            box.size = size;
        }
    }
}
