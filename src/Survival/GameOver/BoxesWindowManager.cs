using System;
using Acme.Gui.Abstractions;

namespace Survival.GameOver
{
    /// <summary>
    /// Boxes window of the game-over screen; the statistics window can lead to it.
    /// </summary>
    public class BoxesWindowManager : AbstractWindowManager
    {
        private readonly BoxesWindowView _view;
        private readonly Settings _settings;

        public BoxesWindowManager(BoxesWindowView view, Settings settings) : base(view)
        {
            _view = view;
            _settings = settings;
        }

        /// <summary>
        /// Asset data of GameOverSettingsInstaller.
        /// </summary>
        [Serializable]
        public class Settings
        {
        }
    }
}
