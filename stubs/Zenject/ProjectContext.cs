// Stand-in for Zenject's ProjectContext: the project-wide container, created once by the host,
// parent of every scene's container and kept across scene loads.
namespace Zenject
{
    public class ProjectContext : Context
    {
        private static ProjectContext _instance;

        public static bool HasInstance => _instance != null && _instance.Container != null;

        public static ProjectContext Instance => _instance;

        protected override DiContainer CreateContainer()
        {
            _instance = this;
            return new DiContainer();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (ReferenceEquals(_instance, this))
                _instance = null;
        }
    }
}
