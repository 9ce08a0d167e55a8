using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Controllers;
using Installers;
using LoadLevelManager;
using Save.Models;
using Spreadsheets.Stepables;
using Survival.Controllers;
using Survival.Signals;
using Survival.Windows;
using Things.Models;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// The player's live statuses. Each step hunger and thirst run down; while either is empty,
    /// health runs down too. Food and drink raise them, hits lower health. Falling below an alert
    /// step warns the player (the low-health window for health, LowStatusSignal for the others),
    /// and at zero health the player dies: the record is marked dead with its cause and the game
    /// goes to the GameOver scene, whose unload saves it. Nothing runs down while paused.
    /// </summary>
    public class PlayerStatus : IStepable
    {
        private readonly LowStatusSignal _lowStatus;
        private readonly WindowsController _windows;
        private readonly PlayerManager _playerManager;
        private readonly LevelManager _levelManager;

        private bool _paused;
        private bool _dead;

        public Status Health { get; private set; }
        public Status Hunger { get; private set; }
        public Status Thirst { get; private set; }

        public PlayerStatus(List<Status> statuses, Pause pause, Consume consume, Damage damage,
            LowStatusSignal lowStatus, WindowsController windows, PlayerManager playerManager,
            LevelManager levelManager)
        {
            _lowStatus = lowStatus;
            _windows = windows;
            _playerManager = playerManager;
            _levelManager = levelManager;

            Health = statuses.First(x => x.Uid == "Health");
            Hunger = statuses.First(x => x.Uid == "Hunger");
            Thirst = statuses.First(x => x.Uid == "Thirst");

            pause.Listen(OnPause);
            consume.Listen(OnConsume);
            damage.Listen(OnDamage);
        }

        public bool IsPaused
        {
            get { return _paused || _dead; }
        }

        public void Step()
        {
            var deltaTime = Time.deltaTime;

            Hunger.Step(deltaTime);
            Thirst.Step(deltaTime);

            if (Hunger.Value == 0 || Thirst.Value == 0)
            {
                Health.Step(deltaTime);

                if (Health.Value == 0)
                {
                    Die(Hunger.Value == 0 ? Hunger.Uid : Thirst.Uid);
                    return;
                }
            }

            RefreshAlerts();
        }

        private void RefreshAlerts()
        {
            if (Health.RefreshAlertStep() > 0)
            {
                _windows.Window<HpAlertManager>().Fire();
            }

            RefreshLowStatus(Hunger);
            RefreshLowStatus(Thirst);
        }

        private void RefreshLowStatus(Status status)
        {
            var moved = status.RefreshAlertStep();

            if (moved > 0)
            {
                _lowStatus.Fire(true, status.Uid);
            }
            else if (moved < 0 && status.CurrentAlertStep == 0)
            {
                _lowStatus.Fire(false, status.Uid);
            }
        }

        private void OnPause(bool paused)
        {
            _paused = paused;
        }

        private void OnConsume(Item item)
        {
            Health.SetValue(Health.Value + (int)item.OnConsume.Health);
            Hunger.SetValue(Hunger.Value + (int)item.OnConsume.Hunger);
            Thirst.SetValue(Thirst.Value + (int)item.OnConsume.Thirst);
        }

        private void OnDamage(string attacker, int amount)
        {
            if (_dead)
            {
                return;
            }

            Health.SetValue(Health.Value - amount);

            if (Health.Value == 0)
            {
                Die(attacker);
            }
        }

        private void Die(string cause)
        {
            _dead = true;

            var player = _playerManager.GetPlayerJson();
            if (player != null)
            {
                player.IsDie = true;
                player.Death = cause;
                player.RespawnType = RespawnType.None;
            }

            _levelManager.LoadScene("GameOver");
        }
    }
}
