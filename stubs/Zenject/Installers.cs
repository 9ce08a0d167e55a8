// Stand-in for Zenject's installers: MonoInstaller (a component on the context's object),
// ScriptableObjectInstaller(+<T>) (an asset) and Installer<T> (a plain class).
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour, IInstaller
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller
        where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }

    public abstract class InstallerBase : IInstaller
    {
        [Inject] public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
    }
}
