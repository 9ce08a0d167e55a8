using System;
using System.Collections.Generic;
using Installers;
using Markers.Models;
using Markers.Signals;
using Survival.Map.Locations;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Survival.Map
{
    /// <summary>
    /// Shows a MarkerView for every marker announced by ListenMarker, named "Marker.&lt;uid&gt;",
    /// and removes it on UnlistenMarker. It listens from its construction, so markers announced by
    /// other managers' Initialize are not missed.
    /// </summary>
    public class MarkerManager : IDisposable
    {
        private readonly ListenMarker _listen;
        private readonly UnlistenMarker _unlisten;
        private readonly LocationsDb _db;
        private readonly Dictionary<Marker, MarkerView> _views = new Dictionary<Marker, MarkerView>();

        public MarkerManager(ListenMarker listen, UnlistenMarker unlisten, LocationsDb db)
        {
            _db = db;
            _listen = listen;
            _unlisten = unlisten;
            _listen.Listen(OnListen);
            _unlisten.Listen(OnUnlisten);
        }

        public void Dispose()
        {
            _listen.Unlisten(OnListen);
            _unlisten.Unlisten(OnUnlisten);
        }

        private void OnListen(Marker marker)
        {
            if (_views.ContainsKey(marker))
                return;
            var view = Object.Instantiate(_db.MarkerPrefab);
            view.name = "Marker." + marker.Uid;
            view.Set(marker);
            _views.Add(marker, view);
        }

        private void OnUnlisten(Marker marker)
        {
            if (!_views.TryGetValue(marker, out var view))
                return;
            _views.Remove(marker);
            if (view != null)
                Object.Destroy(view.gameObject);
        }
    }
}
