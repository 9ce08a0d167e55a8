/*
 * Hosts the game without the Unity editor. StartProject builds the project-wide container once.
 * Load unloads the current scene and builds the named one from the Scenes table. Command turns one
 * text line into frame steps or synthetic UI pointer events, and returns whatever the game logged
 * through EngineLoop.Log during that call. Pointer data for held drags lives in _held across
 * commands and is cleared when a scene unloads. Shutdown takes effect once, and Reset clears all
 * static state so one process can start over.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Host
{
    /// <summary>
    /// Unity's part: sets scenes up (project context once, then each scene's SceneContext with its
    /// installers and root objects), runs frames and turns typed commands into input. No game logic.
    /// </summary>
    public static class Runner
    {
        /// <summary>
        /// Null until StartProject has built the context; this is also what makes StartProject do
        /// its work only once.
        /// </summary>
        private static ProjectContext _project;
        /// <summary>
        /// Pointer data per held object, kept between commands so each drag computes its delta from
        /// the previous position and Release can finish with the same data.
        /// </summary>
        private static readonly Dictionary<GameObject, PointerEventData> _held = new Dictionary<GameObject, PointerEventData>();

        /// <summary>
        /// Null until the first Load, which is how Load tells whether there is a scene to unload
        /// first.
        /// </summary>
        public static string CurrentScene { get; private set; }

        /// <summary>True once the game or the `quit` command ended the program.</summary>
        public static bool Finished { get; private set; }

        /// <summary>Creates the project-wide context (ProjectInstaller) once.</summary>
        public static void StartProject()
        {
            if (_project != null) return;
            // Set before anything runs, so scene loads that go through EngineLoop.SceneLoader land
            // in Load.
            EngineLoop.SceneLoader = Load;
            var go = new GameObject("ProjectContext");
            UnityEngine.Object.DontDestroyOnLoad(go);
            // BeginSceneLoad and EndSceneLoad bracket the container build; the finally runs
            // EndSceneLoad even if an installer throws, and Initialize is only reached when Run
            // succeeded.
            EngineLoop.BeginSceneLoad();
            try
            {
                _project = go.AddComponent<ProjectContext>();
                _project.Installers = new List<MonoInstaller> { (MonoInstaller) go.AddComponent(Scenes.Find(Scenes.ProjectInstaller)) };
                _project.Run();
            }
            finally
            {
                EngineLoop.EndSceneLoad();
            }
            _project.Initialize();
        }

        /// <summary>Unloads the current scene (its objects except DontDestroyOnLoad, its container) and sets
        /// the named one up: root objects, the SceneContext with its installers, Run, Awake, Initialize.</summary>
        public static void Load(string scene)
        {
            // Checked before StartProject and before any unload, so an unknown name leaves the
            // current scene untouched.
            if (!Scenes.Table.TryGetValue(scene, out var spec))
                throw new ArgumentException("unknown scene " + scene + " (known: " + string.Join(", ", Scenes.Table.Keys) + ")");
            StartProject();
            if (CurrentScene != null)
            {
                EngineLoop.UnloadScene();
                // Held pointer data refers to objects of the scene being unloaded, so it goes with
                // them.
                _held.Clear();
            }
            CurrentScene = scene;
            SceneManager.SetActiveSceneName(scene);
            SceneContext context;
            EngineLoop.BeginSceneLoad();
            try
            {
                // Root objects exist before the SceneContext runs, so installers can find them
                // while binding.
                spec.Roots();
                var go = new GameObject("SceneContext");
                context = go.AddComponent<SceneContext>();
                context.Installers = spec.MonoInstallers.Select(n => (MonoInstaller) go.AddComponent(Scenes.Find(n))).ToList();
                context.ScriptableObjectInstallers = spec.ScriptableObjectInstallers.Select(n => (ScriptableObjectInstaller) EngineLoop.LoadAsset(Scenes.Find(n))).ToList();
                context.Run();
            }
            finally
            {
                EngineLoop.EndSceneLoad();
            }
            context.Initialize();
        }

        /// <summary>Runs one command line and returns what it printed (the game's log included).</summary>
        public static string Command(string line)
        {
            // The game's log is redirected into this command's output only; the finally puts the
            // previous writer back even when the command throws.
            var output = new StringWriter();
            var saved = EngineLoop.Log;
            EngineLoop.Log = output;
            try
            {
                Execute((line ?? string.Empty).Trim(), output);
            }
            catch (Exception e)
            {
                // The full exception goes to standard error and only the base message goes into
                // the returned text, so the command loop keeps running.
                Console.Error.WriteLine("Exception: " + e);
                output.WriteLine("error: " + e.GetBaseException().Message);
            }
            finally
            {
                EngineLoop.Log = saved;
            }
            // A quit requested during this command, by the quit verb or by the game, runs Shutdown
            // here and appends its log; Finished keeps it from running twice.
            if (EngineLoop.QuitRequested && !Finished)
                output.Write(Shutdown());
            return output.ToString();
        }

        private static void Execute(string line, TextWriter output)
        {
            // Blank lines and lines starting with # do nothing.
            if (line.Length == 0 || line.StartsWith("#")) return;
            var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // Only the verb is lowercased; names stay case-sensitive. A missing argument throws
            // when parts is indexed, and Command reports that as an error line.
            var verb = parts[0].ToLowerInvariant();
            switch (verb)
            {
                case "frames":
                    // A bare "frames" runs one frame; the count is parsed with the invariant
                    // culture.
                    Frames(parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 1);
                    break;
                case "click":
                    // Click takes the rest of the line, so its name may contain spaces; slide,
                    // drag and release take only the single word in parts[1].
                    Click(Rest(line), output);
                    // One frame after each input lets the game react before the next command.
                    Frames(1);
                    break;
                case "slide":
                    Slide(parts[1], Number(parts[2]), output);
                    Frames(1);
                    break;
                case "drag":
                    Drag(parts[1], Number(parts[2]), Number(parts[3]), output);
                    Frames(1);
                    break;
                case "release":
                    Release(parts[1], output);
                    Frames(1);
                    break;
                case "screen":
                    output.Write(Screen());
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    output.WriteLine("unknown command: " + line + " (frames N, click NAME, slide NAME V, drag NAME X Y, release NAME, screen, quit)");
                    break;
            }
        }

        private static string Rest(string line)
        {
            var space = line.IndexOf(' ');
            // For "click Canvas/Ok Button" this gives "Canvas/Ok Button"; a verb with nothing
            // after it gives an empty name.
            return space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>Runs n frames (stops early when the game quits).</summary>
        public static void Frames(int n)
        {
            // QuitRequested is checked before each frame, so "frames 100" stops right after the
            // frame in which the game asked to quit.
            for (var i = 0; i < n && !EngineLoop.QuitRequested; i++)
                EngineLoop.Frame();
        }

        /// <summary>Hierarchy path of an object: the GameObject names from the root.</summary>
        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            // Collects names from the object up to its root, then reverses them: a Button under
            // Canvas gives "Canvas/Button".
            for (var t = go.transform; t != null; t = t.parent) names.Add(t.gameObject.name);
            names.Reverse();
            return string.Join("/", names);
        }

        /// <summary>Every active object, roots first, children in sibling order.</summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            // Lazy: callers using FirstOrDefault stop walking at the first match.
            foreach (var root in EngineLoop.Roots())
                foreach (var go in Walk(root))
                    yield return go;
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            // An inactive object ends its whole subtree, because its children are inactive in the
            // hierarchy too.
            if (go == null || !go.activeInHierarchy) yield break;
            yield return go;
            for (var i = 0; i < go.transform.childCount; i++)
                foreach (var d in Walk(go.transform.GetChild(i).gameObject))
                    yield return d;
        }

        private static bool Matches(GameObject go, string name)
        {
            // Matches the bare name, the full path, or a path ending on a '/' boundary: for
            // "Canvas/Panel/Ok", "Ok", "Panel/Ok" and the full path match, but "k" does not.
            if (go.name == name) return true;
            var path = PathOf(go);
            return path == name || path.EndsWith("/" + name, StringComparison.Ordinal);
        }

        /// <summary>Every active Text as `path: text`, in hierarchy order.</summary>
        public static string Screen()
        {
            // Carriage returns are dropped and newlines written as \n, so each Text stays on one
            // output line.
            var sb = new StringBuilder();
            foreach (var go in Hierarchy())
                foreach (var text in go.GetComponents<Text>())
                    if (text.isActiveAndEnabled)
                        sb.Append(PathOf(go)).Append(": ").Append(text.text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
            return sb.ToString();
        }

        /// <summary>Clicks the first active clickable (Button, Toggle, any pointer-click handler) whose object
        /// name or path ending is name: pointer down, up, then click, as a tap does.</summary>
        public static void Click(string name, TextWriter output)
        {
            // An object qualifies if any click handler is enabled; a handler that is not a
            // Behaviour counts as enabled.
            var target = Hierarchy().FirstOrDefault(go => Matches(go, name) && go.GetComponents<IPointerClickHandler>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled));
            if (target == null)
            {
                output.WriteLine("no active button " + name);
                return;
            }
            var selectable = target.GetComponent<Selectable>();
            // A Selectable that is found but not interactable is reported instead of clicked.
            if (selectable != null && !selectable.IsInteractable())
            {
                output.WriteLine(name + " is not interactable");
                return;
            }
            // Down, up and click share one event at position zero, as a tap does.
            var data = Pointer(target, Vector2.zero);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>Sets the value of the first active Slider whose name or path ending is name.</summary>
        public static void Slide(string name, float value, TextWriter output)
        {
            // The first matching object with an enabled Slider wins; a matching object without one
            // is skipped, not a stop.
            var slider = Hierarchy().Where(go => Matches(go, name)).Select(go => go.GetComponent<Slider>()).FirstOrDefault(s => s != null && s.isActiveAndEnabled);
            if (slider == null)
            {
                output.WriteLine("no active slider " + name);
                return;
            }
            slider.value = value;
        }

        /// <summary>Holds a joystick/touchpad at (x, y) in -1..1: pointer down (first time) and drag.</summary>
        public static void Drag(string name, float x, float y, TextWriter output)
        {
            // Unlike Click, this does not check whether the handlers are enabled.
            var target = Hierarchy().FirstOrDefault(go => Matches(go, name) && (go.GetComponents<IDragHandler>().Any() || go.GetComponents<IPointerDownHandler>().Any()));
            if (target == null)
            {
                output.WriteLine("no active joystick " + name);
                return;
            }
            var position = new Vector2(x, y);
            // Only the first drag on an object sends pointer down and begin drag; later drags send
            // drag alone.
            if (!_held.TryGetValue(target, out var data))
            {
                data = Pointer(target, position);
                _held[target] = data;
                ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
                data.dragging = true;
                ExecuteEvents.Execute(target, data, ExecuteEvents.beginDragHandler);
            }
            // On the first drag the delta is zero, because Pointer started at this position; "drag
            // Pad 0 0" then "drag Pad 0.5 1" gives a delta of (0.5, 1).
            data.delta = position - data.position;
            data.position = position;
            ExecuteEvents.Execute(target, data, ExecuteEvents.dragHandler);
        }

        /// <summary>Lets a held joystick/touchpad go: pointer up and end of drag.</summary>
        public static void Release(string name, TextWriter output)
        {
            // Only held objects are searched; destroyed ones compare equal to null and are
            // skipped.
            var target = _held.Keys.FirstOrDefault(go => go != null && Matches(go, name));
            if (target == null)
            {
                output.WriteLine("not held: " + name);
                return;
            }
            var data = _held[target];
            _held.Remove(target);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
            // dragging is cleared before the end-drag event, so end-drag handlers see a finished
            // drag.
            data.dragging = false;
            ExecuteEvents.Execute(target, data, ExecuteEvents.endDragHandler);
        }

        private static PointerEventData Pointer(GameObject target, Vector2 position)
        {
            // Press, drag and enter all point at the target and eligibleForClick is set, so
            // handlers that check these fields treat the event as theirs.
            return new PointerEventData(EventSystem.current)
            {
                position = position,
                pressPosition = position,
                pointerPress = target,
                rawPointerPress = target,
                pointerEnter = target,
                pointerDrag = target,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime
            };
        }

        /// <summary>Application.Quit (its hooks), then every scene unloads (Zenject disposables run) and the
        /// saved prefs are written. Returns what was logged.</summary>
        public static string Shutdown()
        {
            // A second call returns nothing, so the final Shutdown in Start adds no output after a
            // quit that Command already handled.
            if (Finished) return string.Empty;
            var output = new StringWriter();
            var saved = EngineLoop.Log;
            EngineLoop.Log = output;
            try
            {
                Application.Quit();
                EngineLoop.UnloadAll();
                PlayerPrefs.Save();
            }
            catch (Exception e)
            {
                // A failing quit hook or unload is only logged; Finished is still set below.
                Console.Error.WriteLine("Exception: " + e);
            }
            finally
            {
                EngineLoop.Log = saved;
            }
            Finished = true;
            return output.ToString();
        }

        /// <summary>Forgets the whole engine state (for tests that start over in one process).</summary>
        public static void Reset()
        {
            // Engine state and this class's static fields are cleared together, so the next
            // StartProject builds a new project context.
            EngineLoop.Reset();
            _project = null;
            _held.Clear();
            CurrentScene = null;
            Finished = false;
        }
    }
}
