using System.Collections.Generic;
using Acme.Gui.Interfaces;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// A window made of panels: every panel is attached under the window's view once, and the
    /// panels listen while the window listens.
    /// </summary>
    public abstract class PanelWindowManager<T> : AbstractWindowManager where T : IPanel
    {
        private readonly List<T> _panels;

        protected PanelWindowManager(AbstractPanel view, List<T> panels) : base(view)
        {
            _panels = panels;
            foreach (var panel in _panels)
            {
                panel.Attach(view.transform);
            }
        }

        public override void Listen()
        {
            foreach (var panel in _panels)
            {
                panel.Listen();
            }
        }

        public override void Unlisten()
        {
            foreach (var panel in _panels)
            {
                panel.Unlisten();
            }
        }
    }
}
