/*
 * Opens the dublon chest window when a special item with uid "DublonStatic" is added. The handler
 * first switches the screen state to Backpack and then fires the window's open signal. Initialize
 * subscribes to the add-special-item signal and LateDispose unsubscribes, and a flag makes
 * repeated calls to either one harmless.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Survival.Signals;
using Survival.Windows;
using Zenject;

namespace DropContainers
{
    public class DublonChestOpenController : IInitializable, ILateDisposable
    {
        private readonly AddSpecialItem _addSpecialItem;
        private readonly Transitions _transitions;
        private readonly ScreenStateChange _stateChange;
        /// <summary>
        /// Guards against subscribing twice, and against unsubscribing when Initialize never ran.
        /// </summary>
        private bool _isListen;

        public DublonChestOpenController(AddSpecialItem addSpecialItem, ScreenStateChange stateChange, Transitions transitions)
        {
            _addSpecialItem = addSpecialItem;
            _transitions = transitions;
            _stateChange = stateChange;
        }

        private void OpenDublonContainer(string uid)
        {
            if (uid == "DublonStatic")
            {
                _stateChange.Fire(ScreenState.Backpack);
                _transitions.DublonChest.Fire();
            }
        }

        public void Initialize()
        {
            if (_isListen)
            {
                return;
            }
            
            _addSpecialItem.Listen(OpenDublonContainer);
            _isListen = true;
        }
        
        public void LateDispose()
        {
            if (!_isListen)
            {
                return;
            }
            
            // Unlisten is only attempted while the signal still reports listeners; the flag is
            // cleared either way.
            if (_addSpecialItem.NumListeners > 0)
            {
                _addSpecialItem.Unlisten(OpenDublonContainer);
            }

            _isListen = false;
        }

        /// <summary>
        /// Holds the open signal for the chest window, resolved once from the windows controller
        /// when it is constructed.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Survival.Windows.DublonChestOpenManager> DublonChest;

            public Transitions(WindowsController window)
            {
                DublonChest = window.Window<Survival.Windows.DublonChestOpenManager>();
            }
        }
    }
}
