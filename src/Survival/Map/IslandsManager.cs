/*
 * Map panel whose Attach, Detach, Listen and Unlisten perform no work. Its only logic is Find,
 * which looks up a location in its list by uid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui;
using Acme.Gui.Interfaces;
using Acme.Joys;
using LoadLevelManager;
using Quests;
using Save.Models;
using Statistics;
using Survival.Controllers;
using Survival.Windows;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using Zenject;

namespace Survival.Map
{
	public class IslandsManager : IPanel
	{
		private CameraShot _currentShot;
		private readonly TimelineAsset[] _timelineAssets;
		private readonly PlayableDirector _playableDirector;

		private readonly MapSignals.ZoomIn _zoomIn;
		private readonly Dummy _dummy;
		private readonly PlayerManager _playerManager;
		private readonly JoysPlayer _joys;
		private readonly MarkerManager _locations;
		private readonly List<ILocation> _panels = new List<ILocation>();
		public string Uid { get; private set; }

		public void Attach(Transform parent)
		{
		}

		public void Detach()
		{
		}

		public void Listen()
		{
		}

		public void Unlisten()
		{
		}
		
		/// <summary>
		/// Single throws when no location, or more than one, has the uid, so each uid must appear
		/// exactly once.
		/// </summary>
		private ILocation Find(string search)
		{
			return _panels.Single(x => x.Uid == search);
		}
	}
}
