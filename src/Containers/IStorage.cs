using System;
using Containers.Models;

namespace Containers
{
    /// <summary>
    /// A row of cells that views show and listeners follow.
    /// </summary>
    public interface IStorage
    {
        string Uid { get; }
        Cell[] Cells { get; }
        int Length { get; }
        void Listen(Action onChanged);
        void Unlisten(Action onChanged);
        void Fire();
    }
}
