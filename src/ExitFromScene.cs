/*
 * Opens the back-to-raft popup when the player enters this object's trigger. It does so only once
 * a player record exists, the tutorial is done and the player stands at least 330 units from the
 * origin.
 */
using Acme.Gui.Signals;
using Quests;
using Survival.Controllers;
using Survival.Windows;
using UnityEngine;
using Zenject;

public class ExitFromScene : MonoBehaviour
{
	[Inject]
	private Acme.Gui.Controllers.WindowsController _windows;
	[Inject] private PlayerManager _player;
	[Inject] private MovementController _movement;
	[Inject] private TutorialManager _tutorial;
	private OpenSignal<BackToRaftPopupManager> _openSignal;
	private float _startTime;
	
	void Start()
	{
		_openSignal = _windows.Window<BackToRaftPopupManager>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			if(!TutorDone())
				return;
			
			Debug.Log("Position="+_movement.GetPosition().magnitude);
			// A player closer to the origin than 330 units, for example at a magnitude of 200,
			// gets no popup.
			if (_movement.GetPosition().magnitude< 330)
			{
				return;
			}
			
			_startTime = Time.realtimeSinceStartup;

			if (_openSignal == null)
			{
				Start();
			}
			
			if (_openSignal == null)
				return;
			
			_openSignal.Fire();
		}
	}

	void Update()
	{
		
	}

	bool TutorDone()
	{
		return _player.GetPlayerJson() != null && _tutorial.GetJson().IsTutorialDone;
	}
}
