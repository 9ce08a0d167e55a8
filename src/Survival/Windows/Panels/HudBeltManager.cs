using Containers.Controllers;
using Things.Models;

namespace Survival.Windows.Panels
{
    /// <summary>
    /// The belt under the HUD. A freshly made thing that is on the belt is announced to the belt's
    /// listeners so that it shows at once.
    /// </summary>
    public class HudBeltManager
    {
        private readonly CellContainer _belt;

        public HudBeltManager(CellContainer belt)
        {
            _belt = belt;
        }

        public void OnBelt(Item item)
        {
            foreach (var cell in _belt.Storage.Cells)
            {
                if (cell.Thing == item)
                {
                    _belt.Storage.Fire();
                    return;
                }
            }
        }
    }
}
