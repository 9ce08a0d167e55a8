// Stand-in for Zenject's SceneContext: one per loaded scene; its container's parent is the
// project container. Run() also injects every MonoBehaviour present in the scene
// (installers and contexts aside).
using UnityEngine;

namespace Zenject
{
    public class SceneContext : Context
    {
        protected override DiContainer CreateContainer()
        {
            return new DiContainer(ProjectContext.HasInstance ? ProjectContext.Instance.Container : null);
        }

        protected override void InjectSceneObjects()
        {
            foreach (var behaviour in Container.SceneComponents<MonoBehaviour>())
            {
                if (behaviour is Context || behaviour is MonoInstaller)
                    continue;
                Container.Inject(behaviour);
            }
        }
    }
}
