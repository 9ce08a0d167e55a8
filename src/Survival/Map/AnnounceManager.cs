/*
 * Holds a signal that opens the updates announce window. The nested Transitions class builds the
 * signal from WindowsController, and Anounce fires it with no argument. Initialize performs no
 * work.
 */
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Map
{
    public class AnnounceManager
    {
        private readonly IDataService _dataService;
        private readonly Transitions _transitions;
        private readonly Statistics.StatisticsManager _statistics;
        private readonly MapSignals.ZoomIn _zoomIn;
        
        private bool _anounceOpened;

        public AnnounceManager(IDataService dataService,
            Transitions transitions,
            Statistics.StatisticsManager statistics)
        {
            _dataService = dataService;
            _transitions = transitions;
            _statistics = statistics;
            
        }

        public void Initialize()
        {
        }

        

        private void Anounce()
        {
            _transitions.Announce.Fire();
        }

        /// <summary>
        /// Built by Zenject through the injected constructor. Window&lt;T&gt;() supplies the open
        /// signal for that window manager type.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Windows.UpdatesAnnounceManager> Announce;

            [Inject]
            public Transitions(WindowsController window)
            {
                Announce = window.Window<Windows.UpdatesAnnounceManager>();
            }
        }
    }
}
