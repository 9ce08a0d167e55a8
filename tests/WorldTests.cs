/*
 * Exercises the Game scene's dublon chest, process slots, game timers, enemies, island trips and
 * cross-promo, driving input through Runner commands. Results are read from screen text,
 * PlayerPrefs JSON and resolved services. StartGame resets the host and loads Game, optionally
 * with a finished-tutorial save, while Restart shuts down first so that saved state reaches a
 * fresh scene. Some tests edit the saved timer JSON between shutdown and reload to make time
 * appear to have passed. The module initializer sets http_proxy before any test runs, so promo
 * downloads reach the local promo server.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Acme.Utils;
using DamageSystem.HealthBar;
using DefaultNamespace.Survival.Islands;
using Host;
using Installers;
using Newtonsoft.Json.Linq;
using Plugins.Extensions.CrossPromoModule;
using Plugins.Extensions.CrossPromoModule.Classes;
using Statistics;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Dublon chest, processes, game timers, enemies, islands, cross-promo.</summary>
    public class WorldTests : SceneTest
    {
        // .NET reads http_proxy once, at the first download of the process: point it at the promo server first.
        [ModuleInitializer]
        internal static void StartPromo() =>
            Environment.SetEnvironmentVariable("http_proxy", Promo.PromoServer.Start().Address);

        /// <summary>
        /// The tutorial state has to be in PlayerPrefs before the load for the scene to read it;
        /// five frames let the scene settle.
        /// </summary>
        private static void StartGame(bool tutorialDone = false)
        {
            Runner.Reset();
            if (tutorialDone) PlayerPrefs.SetString("Tutorial.Data", "{\"Step\":20,\"IsTutorialDone\":true}");
            Runner.Load("Game");
            Runner.Frames(5);
        }

        private static void Restart()
        {
            Runner.Shutdown();
            StartGame();
        }

        /// <summary>
        /// Reads the live balance from the save manager, so a change counts as soon as it is
        /// applied.
        /// </summary>
        private static int Dublons => Scene.Resolve<SaveGameManager>().GetPlayer().Dublon;

        /// <summary>
        /// Returns the text after "path: " on the first matching screen line, or null when no line
        /// matches; tests use null to check that a panel closed.
        /// </summary>
        private static string Shown(string path) =>
            Runner.Screen().Split('\n').FirstOrDefault(l => l.Contains(path + ": "))?.Split(": ")[1];

        /// <summary>
        /// Opens the island marker, starts the swim and watches the video, then runs two frames for
        /// the arrival.
        /// </summary>
        private static void ToIsland() => Do("click Marker.Island.1/_button", "click _swimToIsland/_button", "click _swimIsland/_video", "frames 2");

        // A returning player (tutorial done) has the spear in the backpack: onto the belt, then to the island.
        private static void ToIslandWithSpear()
        {
            StartGame(true);
            // Moves the item in backpack cell 4 onto belt slot 2 and closes the backpack.
            Do("click _backpack", "click Backpack.4", "click Belt.2", "click _close");
            ToIsland();
        }

        // A spear blow: the action button held for the given frames (30 charge it fully), then let go.
        private static void Strike(int frames) => Do("drag _action 0 0", "frames " + frames, "release _action", "frames 1");

        private static void StrikeAt(GameObject enemy)
        {
            // Turns the player toward the enemy and runs a frame so the blow lands in that
            // direction.
            Object.FindObjectOfType<Movement>().LookAt(enemy.transform.position);
            Do("frames 1");
            Strike(30);
        }

        private static GameObject Zombie => Runner.Hierarchy().First(g => g.name == "ZombieSoldier");

        [Fact]
        public void DublonChestPaysAfterVideo()
        {
            StartGame();
            var before = Dublons;
            // Firing the special item opens the chest panel, which shows a value between 10 and
            // 99.
            Scene.Resolve<AddSpecialItem>().Fire("DublonStatic");
            Do("frames 1");
            var value = int.Parse(Shown("_dublonChestOpen/_value"));
            Assert.InRange(value, 10, 99);

            Do("click _dublonChestOpen/_video", "frames 1");
            Assert.Equal(before + value, Dublons);
            // Once the chest has paid out, its panel is gone.
            Assert.Null(Shown("_dublonChestOpen/_value"));
        }

        [Fact]
        public void DublonChestOfflineOpensNoInternetAlert()
        {
            StartGame();
            var before = Dublons;
            Scene.Resolve<AddSpecialItem>().Fire("DublonStatic");
            // The offline flag is set after the chest opens but before the video click; Dispose
            // clears it again.
            Environment.SetEnvironmentVariable("PROGRAM_OFFLINE", "1");
            Do("frames 1", "click _dublonChestOpen/_video", "frames 1");
            Assert.Contains("_alertAttention/_description: Check your internet connection", Runner.Screen());
            Assert.Null(Shown("_dublonChestOpen/_value"));
            Assert.Equal(before, Dublons);
        }

        private static int[] ProcessTimers() =>
            JObject.Parse(PlayerPrefs.GetString("data.processes"))["TimerIds"].Select(t => (int) t).ToArray();

        [Fact]
        public void ProcessSlotsUpToLimitAndBoughtSlot()
        {
            StartGame();
            var processes = Scene.Resolve<ProcessesManager>();
            // Three processes fit in the free slots, and a fourth fails on the limit.
            Assert.True(processes.StartProcess() && processes.StartProcess() && processes.StartProcess());
            Assert.False(processes.StartProcess());

            Assert.True(processes.BuyProcess());
            Assert.True(processes.StartProcess());
            // Only the bought slot has a saved timer, about a day long; the lower bound leaves
            // room for the time already spent.
            Assert.InRange(Scene.Resolve<GameTimer>().GetRemainingTime(ProcessTimers().Single()), 86000, 86400);

            Restart();
            processes = Scene.Resolve<ProcessesManager>();
            // The four running processes and the fourth slot survive the restart, and removing one
            // process frees the limit again.
            Assert.Equal((4, 4), (processes.GetCurrent(), processes.GetMax()));
            processes.RemoveProcess();
            Assert.False(processes.IsLimit());
        }

        [Fact]
        public void BoughtProcessSlotEndsAfterOneDay()
        {
            StartGame();
            var processes = Scene.Resolve<ProcessesManager>();
            // Three buys are allowed and the fourth fails, so the maximum reaches 3 + 3 = 6.
            for (var i = 0; i < 3; i++) processes.BuyProcess();
            Assert.False(processes.BuyProcess());
            Assert.Equal(6, processes.GetMax());

            // A day and a second later (the saved start moved back), one bought slot has ended.
            Runner.Shutdown();
            Runner.Reset();
            var timers = JObject.Parse(PlayerPrefs.GetString("gametimers.timersforsave"));
            // StartTime is stored in ticks, so 86401 seconds are turned into ticks before being
            // subtracted from the second saved timer.
            timers["Timers"][1]["StartTime"] = (long) timers["Timers"][1]["StartTime"] - TimeSpan.FromSeconds(86401).Ticks;
            PlayerPrefs.SetString("gametimers.timersforsave", timers.ToString());
            StartGame();
            // With one bought slot expired, the maximum falls from 6 to 5 and two process timers
            // remain.
            Assert.Equal(5, Scene.Resolve<ProcessesManager>().GetMax());
            Assert.Equal(2, ProcessTimers().Length);
        }

        [Fact]
        public void GameTimersEndStopWaitWhilePausedAndAreKept()
        {
            StartGame();
            var timer = Scene.Resolve<GameTimer>();
            var ended = new System.Collections.Generic.List<int>();
            Scene.Resolve<EndGameTimer>().Listen(ended.Add);
            // Zero-length timers are due at the next frame, however long it takes; a paused one waits.
            var due = timer.Start(0f, false);
            // The timer started with the default argument is held while the backpack is open; the
            // ones started with false end regardless.
            var paused = timer.Start(0f);
            var stopped = timer.Start(0f, false);
            var kept = timer.Start(300f);
            // A stopped timer never reports its end, even though it was due.
            timer.StopTimer(stopped);
            Do("click _backpack", "frames 1");
            Assert.Equal(new[] { due }, ended);
            // An ended timer reports zero remaining time.
            Assert.Equal(0, timer.GetRemainingTime(due));
            Do("click _close", "frames 1");
            Assert.Equal(new[] { due, paused }, ended);

            Restart();
            // The 300-second timer is saved and is still running after the restart.
            Assert.InRange(Scene.Resolve<GameTimer>().GetRemainingTime(kept), 1, 299);
        }

        [Fact]
        public void HealthBarFollowsHitEnemyAndHintLooksAtIt()
        {
            ToIslandWithSpear();
            var zombie = Zombie;
            Do("frames 90");
            Strike(30);
            // The first blow, before the player faces the zombie, brings up no health bar.
            Assert.Empty(Object.FindObjectsOfType<UIHealthBarPanel>());

            Do("click _enemyNotification/_button", "frames 1");
            var player = Object.FindObjectOfType<Movement>().transform;
            var toZombie = zombie.transform.position - player.position;
            // The notification button turns the player so that the horizontal facing points almost
            // straight at the zombie.
            Assert.True(Vector3.Dot(player.forward, new Vector3(toZombie.x, 0, toZombie.z).normalized) > 0.99f);
            Do("frames 15");
            Strike(15);
            var bar = Object.FindObjectsOfType<UIHealthBarPanel>().Single(b => b.gameObject.activeSelf);
            var slider = bar.gameObject.GetComponentsInChildren<UnityEngine.UI.Slider>(false).Single();
            // A half-charged blow takes a third of the health (1 - 1/3 = 2/3), and a full one
            // takes a half (2/3 - 1/2 = 1/6).
            Assert.Equal(2f / 3f, slider.value, 3);
            Strike(30);
            Assert.Equal(1f / 6f, slider.value, 3);

            Strike(30);
            Do("frames 30");
            // The last blow kills the zombie; within 30 frames its bar is hidden and one kill is
            // counted.
            Assert.False(bar.gameObject.activeSelf);
            Assert.Equal(1, Scene.Resolve<StatisticsManager>().GetEntry("player.kill.ZombieSoldier").Total);
        }

        [Fact]
        public void ZombieChasesAttacksDiesAndLeavesLoot()
        {
            ToIslandWithSpear();
            var zombie = Zombie;
            var start = zombie.transform.position;
            var hits = 0;
            // Counts only hits from "Zombie" of 10 damage, which keeps the soldier's hits apart
            // from other damage.
            Scene.Resolve<Damage>().Listen((from, damage) => hits += from == "Zombie" && damage == 10 ? 1 : 0);
            // The chase runs at the soldier's 2 m/s: a second of it covers well over 1.5 m.
            Do("frames 30");
            // The zombie moves toward the player along negative x.
            Assert.True(start.x - zombie.transform.position.x > 1.5f);
            Do("frames 90");
            Assert.InRange(hits, 1, 10);

            StrikeAt(zombie);
            StrikeAt(zombie);
            OpenLoot();
        }

        private static JToken[] GameTimers() => JObject.Parse(PlayerPrefs.GetString("gametimers.timersforsave"))["Timers"].ToArray();

        // The zombie's older 10 s limit ends after a newer one started: the newer one is still heard
        // (the chasing zombie restarts its limit at 12 s).
        [Fact]
        public void ZombieHearsItsTimeLimitAfterAnOlderOneEnds()
        {
            StartGame(true);
            ToIsland();
            // Two timers with this saved length are the zombies' time limits, given here in the
            // order they appear in the save.
            var limits = GameTimers().Where(t => (long) t["Seconds"] == 100000000).Select(t => (int) t["Id"]).ToArray();
            Assert.Equal(2, limits.Length);
            Scene.Resolve<EndGameTimer>().Fire(limits[0]);
            Scene.Resolve<EndGameTimer>().Fire(limits[1]);
            Assert.Contains(GameTimers(), t => (long) t["Seconds"] == 120000000);
        }

        private static void OpenLoot()
        {
            Do("frames 30");
            // Takes the object path in front of "/_icon" on the single loot line and clicks that
            // object's button; Single fails if there is more than one loot.
            var loot = Runner.Screen().Split('\n').Single(l => l.Contains(".Loot/_icon")).Split("/_icon")[0];
            Do("click " + loot + "/_button", "frames 1");
            Assert.Contains("_dropContainer/_header", Runner.Screen());
        }

        [Fact]
        public void SwimmerSwimsToPlayerAttacksDiesAndLeavesLoot()
        {
            ToIslandWithSpear();
            var swimmer = Runner.Hierarchy().First(g => g.name == "ZombieSwimmer").transform;
            var hits = 0;
            // Only hits from "Zombie" of 5 damage are counted for the swimmer.
            Scene.Resolve<Damage>().Listen((from, damage) => hits += from == "Zombie" && damage == 5 ? 1 : 0);
            Do("drag _move 0 -1", "frames 90", "release _move", "frames 150");
            var player = Object.FindObjectOfType<Movement>().transform.position;
            // The swimmer stays at height 0, so its distance is measured to the player's position
            // flattened onto that plane.
            Assert.True(Vector3.Distance(swimmer.position, new Vector3(player.x, 0, player.z)) < 1.6f);
            Assert.InRange(hits, 1, 3);
            StrikeAt(swimmer.gameObject);
            StrikeAt(swimmer.gameObject);
            OpenLoot();
        }

        [Fact]
        public void IslandSwimShowsTripAndBackToRaftRegenerates()
        {
            StartGame(true);
            Do("click Marker.Island.1/_button", "frames 1");
            // The trip panel shows the full swim time, and one frame into the swim the countdown
            // already reads a second less.
            Assert.Equal("2 min 0 s", Shown("_swimToIsland/_time"));
            Do("click _swimToIsland/_button", "frames 1");
            Assert.Equal("01:59", Shown("_swimIsland/_time"));
            Assert.EndsWith(" m", Shown("_swimIsland/_distance"));
            Do("click _swimIsland/_video", "frames 1");
            var player = Object.FindObjectOfType<Movement>().transform;
            // The video skips the swim and places the player at the island's position.
            Assert.True(Vector3.Distance(player.position, new Vector3(250, 1, 0)) < 1f);

            Do("drag _move 1 0", "frames 2500");
            // Walking for 2500 frames brings up the back-to-raft panel, which lists the island's 3
            // containers.
            Assert.Equal("3", Shown("_backToRaft/_containers"));
            Do("release _move", "click _backToRaft/_backToRaft", "frames 60");
            // Back on the raft, near the origin, no zombie icons remain on screen.
            Assert.True(player.position.magnitude < 10f);
            Assert.DoesNotContain("icon_zombie", Runner.Screen());
            var island = Scene.Resolve<IslandsGenerator>().IslandManagers.Single().GetModel();
            Assert.Equal(3, island.Containers.Count);
            Do("click Marker.Island.1/_button", "frames 1");
            // The island is waiting on a timer of under a minute; starting the swim anyway leaves
            // it available with no timer.
            Assert.StartsWith("00:5", Shown("_swimToIsland/_waitingTimer"));
            Do("click _swimToIsland/_button", "frames 1");
            Assert.True(island.Available && island.TimerId == 0);
        }

        [Fact]
        public void CrossPromoLoadsAndOpensLink()
        {
            Runner.Reset();
            Runner.Load("Game");
            // Clicked right after loading, the promo button is not active yet; four frames later
            // the promo has loaded two entries.
            Assert.Contains("no active button _crossPromo", Do("click _crossPromo", "frames 4"));
            var promo = CrossPromoManager.Instance;
            Assert.True(promo.IsLoaded);
            Assert.Equal(2, promo.GetCount());
            Assert.NotNull(promo.GetPicture(1));
            // The click prints the link it opens.
            Assert.Contains("details?id=com.acme.puzzle.doors", Do("click _crossPromo"));

            // A picture the server lacks still answers, with no texture, so the loaded count can be reached.
            var answered = false;
            // The request goes through http_proxy to the local promo server, which has no such
            // picture, so the callback gets a null texture instead of never being called.
            promo.StartCoroutine(Downloader.Instance.LoadingResource("http://promo-server.example/promo/none.png", 0, (t, n) => answered = t == null));
            Do("frames 1");
            Assert.True(answered);
        }
    }
}
