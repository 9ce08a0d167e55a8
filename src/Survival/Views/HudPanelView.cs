using System;
using Acme.Gui.Abstractions;

namespace Survival.Views
{
    /// <summary>
    /// The HUD root that every IHud panel is attached under. Once listening, it reports on the
    /// next frame that the interface is ready, after all panels have been wired.
    /// </summary>
    public class HudPanelView : AbstractPanel
    {
        private Action _onInitialized;

        public void Listen(Action onInitialized)
        {
            _onInitialized = onInitialized;
        }

        public override void Unlisten()
        {
            _onInitialized = null;
        }

        private void Update()
        {
            if (_onInitialized == null)
                return;
            var onInitialized = _onInitialized;
            _onInitialized = null;
            onInitialized();
        }
    }
}
