/*
 * Plays the Game and Map scenes through their HUD: the action button, tutorial-gated buttons,
 * joystick movement, status bars, video offers, the low-health alert, pause and settings, exit
 * confirmation, alerts and the menu toggle. Each test calls Start to reset and load a scene, acts
 * with Do command strings or by firing resolved signals, then asserts on the screen text dump, on
 * Shown or on models resolved from the scene container. The offline tests set the PROGRAM_OFFLINE
 * environment variable so that video offers fail.
 */
using System;
using System.IO;
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Localization.Controllers;
using Host;
using Save.Models;
using Setting.Models;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>HUD, movement, statuses, pause, leaving, alerts, menu toggle.</summary>
    public class HudAndPlayerTests : SceneTest
    {
        private static PlayerStatus Status => Scene.Resolve<PlayerStatus>();
        private static Movement Player => Scene.Resolve<Movement>();
        private static string Screen => Runner.Screen();

        /// <summary>
        /// Resets the runner before loading, then steps five frames; scene defaults to Game.
        /// </summary>
        private static void Start(string scene = "Game")
        {
            Runner.Reset();
            Runner.Load(scene);
            Runner.Frames(5);
        }

        /// <summary>
        /// Matches on a path suffix anywhere in the hierarchy, so a short path such as "_alert" is
        /// true for any object whose full path ends with it.
        /// </summary>
        private static bool Shown(string path) => Runner.Hierarchy().Any(g => Runner.PathOf(g).EndsWith(path));

        [Fact]
        public void ActionButtonTakesTheActivityAndDublonOfferPays()
        {
            Start();
            // The action button takes the current activity: picking up the dublon chest floating here.
            var chest = new GameObject("Dublon").AddComponent<Survival.Components.PickableComponent>();
            chest.Uid = "Dublon";
            chest.Special = true;
            chest.transform.position = Player.Position;
            Do("frames 1", "click _action");
            Assert.False(chest.gameObject.activeSelf);
            Do("click _dublon");
            // 100150 is the 100000 a new save holds, as BackpackExtensionPaysAndResizes also
            // expects, plus the 150 from the dublon offer.
            Assert.Equal(100150, Scene.Resolve<SaveGameManager>().GetPlayer().Dublon);
            Assert.Contains("_hudControls/_itemGet: +150 Dublons", Screen);
            Assert.False(Shown("_hudControls/_dublon"));
        }

        [Fact]
        public void MapButtonFromTutorialStep20AndHomeFarFromRaft()
        {
            Start();
            var step = Scene.Resolve<Quests.TutorialStepDone>();
            // Nineteen fires leave the tutorial one short of step 20, so map and home stay hidden;
            // the twentieth fire further down reveals the map.
            for (var i = 0; i < 19; i++) step.Fire("x");
            Do("frames 1");
            Assert.False(Shown("_hudControls/_map"));
            Assert.False(Shown("_hudControls/_home"));

            // At x 400 and y -0.5 the player is in the water far from the raft, which is when the
            // home button offers the swim back.
            Player.SetPosition(new Vector3(400, -0.5f, 0));
            Do("frames 1", "click _home");
            Assert.Contains("_backToRaft/_objects", Screen);
            Do("click _backToRaft/_cancel");

            step.Fire("x");
            Do("frames 1", "click _map");
            Assert.Equal("Map", Runner.CurrentScene);
        }

        [Fact]
        public void JoystickWalksRunsBeyond200SwimsOrClimbs()
        {
            Start();
            Do("drag _move 0 1", "frames 1");
            // Forward input walks at 2 on the raft, runs at 4 at x 250 and swims at 1 once y is
            // -0.5; the belt is hidden while swimming.
            Assert.Equal(2f, Player.Velocity.z, 2);
            Assert.True(Shown("_hudControls/_belt"));
            Player.SetPosition(new Vector3(250, 5, 0));
            Do("frames 1");
            Assert.Equal(4f, Player.Velocity.z, 2);
            Player.SetPosition(new Vector3(250, -0.5f, 0));
            Do("frames 2");
            Assert.Equal(1f, Player.Velocity.z, 2);
            Assert.False(Shown("_hudControls/_belt"));
            Do("frames 35");
            Assert.True(Scene.Resolve<Statistics.StatisticsManager>().GetEntry("player.swimDistance").Total >= 1f);

            // A ladder crafted from the start wood, built at the raft's edge and walked into.
            Player.SetPosition(new Vector3(0, 1, 0.5f));
            // The joystick is released before the crafting window opens; the ladder is crafted
            // from the wood a new game starts with.
            Do("release _move", "click _crafting", "click Ladder", "click _craft", "click _close");
            Player.LookAt(new Vector3(0, 0, -0.3f));
            // Walking into the ladder turns forward input into climbing, so vertical speed becomes
            // 2 and forward speed 0.
            Do("frames 2", "click _action", "drag _move 0 1", "frames 10");
            Assert.True(Player.UseLadder);
            Assert.Equal(2f, Player.Velocity.y, 2);
            Assert.Equal(0f, Player.Velocity.z, 2);
        }

        [Fact]
        public void BarsFollowStatusesVideoRestoresAndExperienceLevelsUp()
        {
            Start();
            Status.Hunger.SetValue(50);
            // After 380 frames thirst has dropped from full to 99 and hunger from 50 to 49, which
            // brings up the restore offer.
            Do("frames 380");
            Assert.Contains("_thirstValue: 99", Screen);
            Assert.Contains("_hungerValue: 49", Screen);

            // The video adds 25 hunger, taking 49 to 74, and the offer hides.
            Do("click _restoreHunger");
            Assert.Contains("_hungerValue: 74", Screen);
            Assert.False(Shown("_restoreHunger"));

            // 130 experience gives level 2 with 30 carried over, so reaching level 2 costs 100
            // here.
            Scene.Resolve<AddExpirience>().Fire(130);
            Do("frames 1");
            Assert.Contains("_statusBar/_level: 2", Screen);
            Assert.Equal(30f, Scene.Resolve<PlayerManager>().GetPlayerJson().CurrentExpirience);
        }

        [Fact]
        public void OfflineVideoOffersOpenTheNoInternetAlert()
        {
            // With the offline variable set, both video offers fail: hunger stays 49 and the
            // dublon balance stays at the starting 100000.
            Environment.SetEnvironmentVariable("PROGRAM_OFFLINE", "1");
            Start();
            Status.Hunger.SetValue(50);
            Do("frames 380", "click _restoreHunger");
            Assert.Contains("_alertAttention/_description: Check your internet connection", Screen);
            Assert.Equal(49, Status.Hunger.Value);

            Do("click _alertAttention/_close");
            Scene.Resolve<AddSpecialItem>().Fire("Dublon");
            Do("frames 1", "click _dublon");
            Assert.Contains("_alertAttention/_description: Check your internet connection", Screen);
            Assert.Equal(100000, Scene.Resolve<SaveGameManager>().GetPlayer().Dublon);
        }

        [Fact]
        public void LowHealthAlertPausesAndOpensInventory()
        {
            Start();
            // Health at 25 brings up the alert within two frames and pauses the game.
            Status.Health.SetValue(25);
            Do("frames 2");
            Assert.Contains("_hpAlert/_hp: 25%", Screen);
            Assert.True(Status.IsPaused);

            // Choosing inventory from the alert closes it and opens the backpack window.
            Do("click _inventory");
            Assert.False(Shown("_hpAlert"));
            Assert.Contains("_dragInventory/_header: Backpack", Screen);
        }

        [Fact]
        public void PauseShowsSettingsAndClosingResumes()
        {
            Start();
            Do("click _pause");
            Assert.True(Status.IsPaused);
            Assert.Contains("_pause/_graphicsState: High", Screen);
            // The graphics button toggles the pause window's quality text from High to Low.
            Do("click _graphics");
            Assert.Contains("_pause/_graphicsState: Low", Screen);

            Do("click _pause/_close");
            Assert.False(Status.IsPaused);
            Assert.False(Shown("UIHudInterface/_pause"));
        }

        [Fact]
        public void SettingsAreKeptAcrossRuns()
        {
            Start();
            // The first run changes vibration, volume, sensitivity and language, then quits; the
            // second Start resets and reloads, so the asserted values must come back from what the
            // first run stored.
            Do("click _pause", "click _vibration", "slide _volume 0.3", "slide _sensitivity 0.2", "click _language", "click _pause/_close", "quit");

            Start();
            var settings = Scene.Resolve<GameSettings>();
            Assert.Equal(0.7f, settings.Sensitivity, 3);
            Assert.Equal(0.7f, Scene.Resolve<Acme.Joys.JoysPlayerSettings>().Joys.Sensitivity, 3);
            Assert.Equal("Russian", Scene.Resolve<LocalizationManager>().Language);
            Do("click _pause");
            Assert.Contains("_pause/_vibrationState: Off", Screen);
            Assert.Equal(0.2f, Runner.Hierarchy().First(g => g.name == "_sensitivity").GetComponent<Slider>().value, 3);
            Assert.Equal(0.3f, Runner.Hierarchy().First(g => g.name == "_volume").GetComponent<Slider>().value, 3);
        }

        [Fact]
        public void ExitConfirmSavesAndQuitsCancelResumes()
        {
            Start();
            // The exit confirmation pauses the game, and cancel must undo both the window and the
            // pause.
            Do("click _exit");
            Assert.True(Shown("_exitFromGame") && Status.IsPaused);
            Do("click _cancel");
            Assert.False(Shown("_exitFromGame") || Status.IsPaused);

            Player.SetPosition(new Vector3(1, 1, 1));
            Do("click _exit", "click _exitFromGame/_exit");
            Assert.True(Runner.Finished);
            // The player stands at x 1 before exit; the saved prefs file holds the position as an
            // escaped JSON string, which is why the quotes are escaped in the expected text.
            Assert.Contains("\\\"x\\\":1.0,", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")));
        }

        [Fact]
        public void MapExitCancelKeepsTheMapWorking()
        {
            // The Map scene has its own quit button, but the same confirm, cancel and exit flow.
            Start("Map");
            Do("click _quit");
            Assert.True(Shown("_exitFromGame"));
            Do("click _cancel");
            Assert.False(Shown("_exitFromGame"));
            Do("click _quit", "click _exitFromGame/_exit");
            Assert.True(Runner.Finished);
        }

        [Fact]
        public void AlertsShowLocalizedTextsAndClose()
        {
            Start();
            var windows = Scene.Resolve<WindowsController>();
            // Alerts are fired with a localization key and must show the English text for it.
            windows.Window<AlertPopupManager, string>().Fire("NotEnoughSpace");
            Do("frames 1");
            Assert.Contains("_alert/_header: Not enough space", Screen);
            Do("click _alert/_close");
            Assert.False(Shown("_alert"));

            windows.Window<AlertAttentionPopupManager, string>().Fire("NoInternetInBackPack");
            Do("frames 1");
            Assert.Contains("_alertAttention/_header: Attention", Screen);
            Assert.Contains("_alertAttention/_description: Check your internet connection", Screen);
            Do("click _alertAttention/_close");
            Assert.False(Shown("_alertAttention"));
        }

        [Fact]
        public void MenuToggleShowsMenuOrPanel()
        {
            Start();
            // The panel is shown first; one click shows the menu and removes the panel.
            Assert.Contains("SwitchPanels/Panel: Panel", Screen);
            Do("click SwitchPanels");
            Assert.Contains("SwitchPanels/Menu: Menu", Screen);
            Assert.DoesNotContain("SwitchPanels/Panel", Screen);
        }
    }
}
