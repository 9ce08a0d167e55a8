// Stand-in for Zenject's Context/MonoKernel: runs the installers into a container, injects the
// scene's MonoBehaviours, creates the NonLazy bindings, then drives IInitializable, ITickable,
// ILateTickable, IDisposable and ILateDisposable.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        private List<IInitializable> _initializables = new List<IInitializable>();
        private List<ITickable> _tickables = new List<ITickable>();
        private List<ILateTickable> _lateTickables = new List<ILateTickable>();
        private List<System.IDisposable> _disposables = new List<System.IDisposable>();
        private List<ILateDisposable> _lateDisposables = new List<ILateDisposable>();

        private bool _ran;
        private bool _initialized;
        private bool _disposed;

        public DiContainer Container { get; private set; }

        protected abstract DiContainer CreateContainer();

        /// <summary>
        /// Builds the container: ScriptableObjectInstallers then MonoInstallers (Zenject's order),
        /// injects the queued instances and the scene's MonoBehaviours, creates the NonLazy bindings
        /// and the objects bound as IInitializable/ITickable/... . Initialize comes after (Initialize()).
        /// </summary>
        public void Run()
        {
            if (_ran)
                return;
            _ran = true;

            Container = CreateContainer();

            foreach (var installer in ScriptableObjectInstallers)
            {
                installer.Container = Container;
                Container.Inject(installer);
                installer.InstallBindings();
            }

            foreach (var installer in Installers)
            {
                installer.Container = Container;
                Container.Inject(installer);
                installer.InstallBindings();
            }

            Container.FlushInjectQueue();
            InjectSceneObjects();
            Container.FlushInjectQueue();
            Container.ResolveNonLazy();

            _initializables = Container.ResolveLocal<IInitializable>();
            _tickables = Container.ResolveLocal<ITickable>();
            _lateTickables = Container.ResolveLocal<ILateTickable>();
            _disposables = Container.ResolveLocal<System.IDisposable>();
            _lateDisposables = Container.ResolveLocal<ILateDisposable>();
        }

        protected virtual void InjectSceneObjects()
        {
        }

        /// <summary>IInitializable.Initialize on every bound object, once.</summary>
        public void Initialize()
        {
            if (!_ran || _initialized || _disposed)
                return;
            _initialized = true;
            foreach (var initializable in _initializables)
                initializable.Initialize();
        }

        public void Tick()
        {
            if (!_initialized || _disposed)
                return;
            foreach (var tickable in _tickables)
                tickable.Tick();
        }

        public void LateTick()
        {
            if (!_initialized || _disposed)
                return;
            foreach (var tickable in _lateTickables)
                tickable.LateTick();
        }

        /// <summary>IDisposable.Dispose on every bound object, then ILateDisposable.LateDispose; once.</summary>
        public void Dispose()
        {
            if (!_ran || _disposed)
                return;
            _disposed = true;
            foreach (var disposable in _disposables)
                disposable.Dispose();
            foreach (var disposable in _lateDisposables)
                disposable.LateDispose();
        }

        /// <summary>
        /// Start only calls Initialize, and Initialize returns at once until Run has been called,
        /// so in this stub nothing is built unless other code calls Run first; Zenject's
        /// SceneContext instead runs itself from Awake by default, then initializes from its
        /// kernel's Start.
        /// </summary>
        protected virtual void Start()
        {
            Initialize();
        }

        protected virtual void Update()
        {
            Tick();
        }

        protected virtual void LateUpdate()
        {
            LateTick();
        }

        protected virtual void OnDestroy()
        {
            Dispose();
        }
    }
}
