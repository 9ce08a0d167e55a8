/*
 * ScriptableObject asset holding the map's location views and marker prefab, which are exposed
 * read-only.
 */
using Survival.Map;
using Survival.Map.Locations;
using UnityEngine;
using Zenject;

namespace Installers
{
    [CreateAssetMenu(menuName = "Settings/Map settings", fileName = "MapSettings")]
    public class LocationsDb : ScriptableObject
    {
        [SerializeField] private LocationView[] _locations;
        [SerializeField] private MarkerView _markerPrefab;

        public LocationView[] Locations => _locations;
        public MarkerView MarkerPrefab => _markerPrefab;
    }
}
