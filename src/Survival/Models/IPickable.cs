namespace Survival.Models
{
    /// <summary>
    /// Something that floats by and can be picked up: the thing's uid, and whether it is a special
    /// (spawned on its own timer, not by the regular draw).
    /// </summary>
    public interface IPickable
    {
        string Uid { get; }
        bool Special { get; }
    }
}
