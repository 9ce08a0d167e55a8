/*
 * Resolves map locations from the Zenject container, using each uid as the binding id. Every
 * location created is kept in creation order in a list that GetLocations returns directly, so
 * callers see later additions.
 */
using System.Collections.Generic;
using Zenject;

namespace Survival.Map
{
    public class LocationFactory
    {
        private readonly DiContainer _container;
        private readonly List<ILocation> _locations = new List<ILocation>();

        [Inject]
        public LocationFactory(DiContainer container)
        {
            _container = container;
        }

        public List<ILocation> GetLocations()
        {
            return _locations;
        }

        public ILocation Create(string uid)
        {
            var location = _container.ResolveId<ILocation>(uid);
            _locations.Add(location);
            return location;
        }
    }
}
