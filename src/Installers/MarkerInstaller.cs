/*
 * Turns drop containers into map markers. Each container gets a marker that is fired to listeners
 * and kept in a list, and destroying the container withdraws that marker again. Picking a marker
 * opens its container and announces the pickup, and Dispose withdraws whatever markers remain.
 */
using System.Collections.Generic;
using Markers;
using Markers.Models;
using Markers.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Installers
{
	public class MarkerInstaller : IInitializable, System.IDisposable
	{
		private readonly List<Marker> _markers = new List<Marker>();
		List<Marker> _addMarkers = new List<Marker>();
		private readonly ListenMarker _listenMarker;
		private readonly UnlistenMarker _unlistenMarker;
		private readonly OnPickupDropContainer _onPickupDropContainer;
		private readonly DropContainerManager _dropContainerManager;


		public MarkerInstaller(ListenMarker listenMarker,
			DropContainerManager dropContainerManager,
			UnlistenMarker unlistenMarker,
		OnPickupDropContainer onPickupDropContainer)
		{
			_listenMarker = listenMarker;
			_unlistenMarker = unlistenMarker;
			_onPickupDropContainer = onPickupDropContainer;
			_dropContainerManager = dropContainerManager;
		}
		public void Initialize()
		{
		}

		public void CreateMarkers(List<DropContainerComponent> pickables,bool tutorial)
		{
			int style = tutorial ? 7 : 5;
			for (int i = 0; i < pickables.Count; i++)
			{
				var gameObject = pickables[i].gameObject;
				// Copy of i for the lambda below, since capturing i itself would make every
				// callback see the final loop value.
				int k = i;
				// The marker Uid is the container's instance ID as a string, which GetMarkerIndex
				// matches against. The icon sits half a unit above the container.
				var marker = new Marker(gameObject.GetInstanceID().ToString(), "icon_loot_01",gameObject.transform.position+Vector3.up*0.5f, style, new Color(0.15294118f, 0.654902f, 0.019607844f, 1),new Color(0.15294118f, 0.654902f, 0.019607844f, 1), false, true,false,() => PickUp(pickables[k]));
				if (tutorial)
				{
					marker.WithArrow = true;
					// Tutorial ids are one-based, so the first container becomes TutorialDrop1.
					marker.SupportUid = "TutorialDrop"+(i+1);
				}
				_listenMarker.Fire(marker);
				_markers.Add(marker);
				pickables[i].OnDestroy += (() =>
				{
					_unlistenMarker.Fire(marker);
					_markers.Remove(marker);
				});
			}
		}

		void PickUp(DropContainerComponent pickable)
		{
			_dropContainerManager.OpenContainer(pickable.gameObject);
			_onPickupDropContainer.Fire(pickable);
		}

		public int GetMarkerIndex(DropContainerComponent drop)
		{
			if (_markers == null)
				return -1;
			
			var marker =_markers.Find(x => x.Uid == drop.gameObject.GetInstanceID().ToString());
			if (marker == null)
				return -1;
			
			// Indices shift as destroyed containers remove earlier markers, and -1 means no marker
			// carries this container's id.
			return _markers.IndexOf(marker);
		}

		public void Dispose()
		{
			for (int i = 0; i < _markers.Count; i++)
			{
				_unlistenMarker.Fire(_markers[i]);
			}
		}
	}
}
