// Stand-in for Zenject's lifecycle and factory interfaces.
namespace Zenject
{
    /// <summary>Called once the context is built (after the scene's Awake calls).</summary>
    public interface IInitializable
    {
        void Initialize();
    }

    /// <summary>Called every frame by the context's Update.</summary>
    public interface ITickable
    {
        void Tick();
    }

    /// <summary>Called every frame by the context's LateUpdate.</summary>
    public interface ILateTickable
    {
        void LateTick();
    }

    /// <summary>Called when the context is destroyed, after every IDisposable.</summary>
    public interface ILateDisposable
    {
        void LateDispose();
    }

    public interface IFactory<TValue>
    {
        TValue Create();
    }
}
