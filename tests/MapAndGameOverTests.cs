/*
 * Drives the Map, Game and GameOver scenes through the Runner host with text commands, then checks
 * screen text, the current scene name and services resolved from the scene container. Start shuts
 * down and resets the host before each load, but what earlier loads saved is kept within a test,
 * so playing Game once turns the raft button into Resume. The event tests count stack contents
 * before and after taking rewards and compare the difference with the counts parsed from the
 * reward panel. Die sends lethal damage and requires the switch to GameOver, which the respawn
 * tests build on.
 */
using System;
using System.Linq;
using Containers;
using Containers.Controllers;
using Host;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Map;
using Survival.MapEvents;
using Survival.Signals;
using Things.Models;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Map, island events, GameOver and respawn, and the scene starts.</summary>
    public class MapAndGameOverTests : SceneTest
    {
        /// <summary>
        /// Shuts down and resets the host before loading, then runs five frames so the scene
        /// settles before its screen text is returned; the save written by earlier loads in the
        /// same test survives this.
        /// </summary>
        private static string Start(string scene)
        {
            Runner.Shutdown();
            Runner.Reset();
            Runner.Load(scene);
            Runner.Frames(5);
            return Runner.Screen();
        }

        /// <summary>
        /// Sums the quantities of every non-empty backpack cell holding the "Wood" thing, so split
        /// stacks add up; the result is 0 when there is none.
        /// </summary>
        private static int Wood => Scene.ResolveId<IStorage>("backpack").Cells
            .Where(c => !c.IsEmpty() && c.Thing.Uid.Uid == "Wood").Sum(c => c.Quantity);

        private static void Die()
        {
            // 1000 damage from "Zombie" is enough to kill, and the source name is what the
            // GameOver heading later reports; the two frames give the scene switch time to happen.
            Scene.Resolve<Damage>().Fire("Zombie", 1000);
            Do("frames 2");
            Assert.Equal("GameOver", Runner.CurrentScene);
        }

        [Fact]
        public void MapShowsLocationsPansAndRaftLoadsGame()
        {
            // A fresh save folder means no game has been played yet, so the raft offers a new
            // game.
            Assert.Contains("_raft/_buttonName: StartNewGame", Start("Map"));
            foreach (var uid in new[] { "_raft", "_house", "_islands", "_temple", "_boatIsland" })
                Assert.Contains(Runner.Hierarchy(), go => Runner.PathOf(go).EndsWith("_map/" + uid + "/_button"));
            var pan = Scene.Resolve<MapPanView>().transform;
            var before = pan.position;
            Do("drag _pan 1 0", "frames 10", "release _pan");
            Assert.NotEqual(before, pan.position);

            Do("click _raft/_button", "frames 2");
            Assert.Equal("Game", Runner.CurrentScene);
            Assert.Contains("_healthValue: 100", Runner.Screen());
        }

        [Fact]
        public void RaftReadsResumeOnceAGameWasPlayed()
        {
            Start("Game");
            // The first Start("Game") leaves a saved game behind, and that alone changes the raft
            // label on the next map load.
            Assert.Contains("_raft/_buttonName: Resume", Start("Map"));
        }

        private static int[] Rewards()
        {
            // The reward line lists entries joined by a literal backslash-n sequence, each ending
            // in " xN"; for example "Wood x3\nRope x2" gives [3, 2]. Single throws if the line is
            // missing or appears twice.
            var line = Runner.Screen().Split('\n').Single(l => l.Contains("_reward/_rewards: "));
            return line.Split(": ")[1].Split("\\n").Select(s => int.Parse(s.Split(" x")[1])).ToArray();
        }

        private static int[] Counts(string[] uids)
        {
            // Counts come back in the order of uids, so they line up index by index with Rewards
            // and with each other.
            var stack = Scene.Resolve<StackContainer>();
            return uids.Select(u => stack.Count(new ThingType(u))).ToArray();
        }

        [Fact]
        public void EventIsPaidSpedUpAndItsRewardsTaken()
        {
            Start("Game");
            Start("Map");
            // Starting the event schedules push notification #3 for when it ends.
            Assert.Contains("[Push] scheduled #3 in 90 min", Do("click _eventPanel/_start", "frames 1"));
            // Reloading the map shows that the 50 price was taken from the balance and that the
            // event timer is still running.
            var screen = Start("Map");
            Assert.Contains("_eventPanel/_dublon: 99950", screen);
            Assert.Contains("_eventPanel/_time: 01:", screen);

            var events = Scene.Resolve<MapEventsManager>();
            var uids = events.GetEvent("Lagoon").Rewards.ToArray();
            var before = Counts(uids);
            Do("click _speedUp", "click _eventPanel/_reward", "frames 1");
            var shown = Rewards();
            Do("click _take", "frames 1");
            var after = Counts(uids);
            // Each shown reward count must equal exactly what the stack container gained, item by
            // item.
            Assert.Equal(shown, after.Zip(before, (a, b) => a - b));
            Assert.False(events.IsEventStarted());
            Assert.Contains("_eventPanel/_price: 50", Runner.Screen());
            Start("Game");
            // The first reward's stack count must match the backpack wood once Game is loaded
            // again, so the taken rewards were saved.
            Assert.Equal(after[0], Wood);
        }

        [Fact]
        public void EventCannotStartWithoutItsPrice()
        {
            Start("Game");
            Start("Map");
            var player = Scene.Resolve<PlayerManager>().GetPlayerJson();
            // The balance is edited on the loaded player data directly, one dublon short of the 50
            // price.
            player.Dublon = 49;
            var output = Do("click _eventPanel/_start", "frames 1");
            Assert.DoesNotContain("[Push] scheduled", output);
            Assert.False(Scene.Resolve<MapEventsManager>().IsEventStarted());
            Assert.Equal(49, player.Dublon);
        }

        [Fact]
        public void RewardIsDoubledAfterVideo()
        {
            Start("Game");
            Start("Map");
            var uids = Scene.Resolve<MapEventsManager>().GetEvent("Lagoon").Rewards.ToArray();
            var items = Scene.Resolve<Items>();
            var before = Counts(uids);
            Do("click _eventPanel/_start", "click _speedUp", "click _eventPanel/_reward", "frames 1");
            var shown = Rewards();
            Do("click _double", "frames 1");
            var after = Counts(uids);
            for (var i = 0; i < uids.Length; i++)
                Assert.Equal(Math.Min(shown[i] * 2, items.Get(uids[i]).StackSize), after[i] - before[i]);
        }

        [Fact]
        public void DeathShowsStatisticsThenVideoRespawnGivesGear()
        {
            Start("Map");
            Do("click _raft/_button", "frames 2");
            // These statistics feed the GameOver screen's time, kills and resources lines checked
            // below.
            Scene.Resolve<StatisticsAdd>().Fire("player.gameTime", 2000);
            Scene.Resolve<StatisticsInc>().Fire("player.kill.Zombie");
            Scene.Resolve<StatisticsInc>().Fire("player.kill.Zombie");
            Scene.Resolve<StatisticsInc>().Fire("player.loot.Barrel");
            var wood = Wood;
            Die();
            var screen = Runner.Screen();
            Assert.Contains("_heading: YOU WERE KILLED BY A ZOMBIE", screen);
            Assert.Contains("_time: 2", screen);
            Assert.Contains("_kills: 2", screen);
            Assert.Contains("_resources: 1", screen);

            Do("click _next", "frames 1");
            Assert.Contains("_videoLabel: Respawn with your gear for a video", Runner.Screen());
            Do("click _video", "frames 2");
            Assert.Equal("Game", Runner.CurrentScene);
            Assert.Contains("_healthValue: 100", Runner.Screen());
            // The video respawn adds 5 wood to what the backpack held before death.
            Assert.Equal(wood + 5, Wood);
        }

        [Fact]
        public void FreeRespawnGivesNoGearAndADeadSaveGoesToGameOver()
        {
            Start("Game");
            var wood = Wood;
            Die();
            // The save still records the death, so loading Game again lands on the GameOver
            // screen.
            Assert.Contains("_heading: YOU WERE KILLED BY A ZOMBIE", Start("Game"));
            Do("click _next", "click _respawn", "frames 2");
            Assert.Equal("Game", Runner.CurrentScene);
            Assert.Contains("_healthValue: 100", Runner.Screen());
            // A free respawn restores health but leaves the wood count as it was.
            Assert.Equal(wood, Wood);
        }
    }
}
