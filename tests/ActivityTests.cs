/*
 * Drives the Game scene's action button against three kinds of target: a loot container or built
 * chest the player looks at, a pickup the player stands over, and a construction item held in the
 * belt. Each test places its target through services resolved from the scene, aims the player with
 * SetPosition and LookAt, then sends text commands through Do. It then checks either the text dump
 * of the screen or the storage models.
 */
using System;
using System.Linq;
using Construct.Model;
using Containers;
using Host;
using Survival.Components;
using Survival.Controllers;
using Survival.Views;
using Things.Models;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The action button, clicked from the start: the activities the player aims with.</summary>
    public class ActivityTests : SceneTest
    {
        /// <summary>
        /// Every test starts from a reset runner and a freshly loaded Game scene, stepped five
        /// frames before the test acts.
        /// </summary>
        public ActivityTests()
        {
            Runner.Reset();
            Runner.Load("Game");
            Runner.Frames(5);
        }

        /// <summary>
        /// An expression-bodied property, so the player is resolved again on each access and always
        /// belongs to the scene currently loaded.
        /// </summary>
        private static Movement Player => Scene.Resolve<Movement>();

        [Fact]
        public void ActionOpensTheAimedLootContainer()
        {
            var go = new GameObject("Crate");
            go.transform.position = Player.Position + new Vector3(0, 0, 2);
            go.AddComponent<BoxCollider>();
            var drop = go.AddComponent<DropContainerComponent>();
            drop.Uid = "ZombieSoldier";
            drop.Type = DropContainerManager.Container.ContainerType.StorageOpen;
            Scene.Resolve<DropContainerManager>().CreateContainer(drop);
            // The crate sits two units ahead, but the player looks two units to the side, so the
            // first click must open nothing; only the second, aimed click may open it.
            Player.LookAt(Player.Position + new Vector3(2, 0, 0));
            Do("frames 2", "click _action", "frames 1");
            Assert.DoesNotContain("_dropContainer/_header", Runner.Screen());

            Player.LookAt(go.transform.position);
            Do("frames 2", "click _action", "frames 1");
            Assert.Contains("_dropContainer/_header", Runner.Screen());
            Do("click _close", "frames 2");

            // A built station: its panel opens on the station.
            Scene.Resolve<Builder>().Create(Scene.Resolve<Constructions>().Find("Chest"), Construct.Air.Air.Center, new Vector3(1, 0, 1), Quaternion.identity);
            Player.SetPosition(new Vector3(1, 1, -1));
            Player.LookAt(new Vector3(1, 0.25f, 1));
            Do("frames 2", "click _action", "frames 1");
            Assert.Contains("_chest/_header: Chest", Runner.Screen());
        }

        [Fact]
        public void ActionPicksUpTheNearestPickup()
        {
            Do("frames 330");
            // Waits 330 frames so that floating pickups exist, and takes the first one that is not
            // special.
            var pickup = Object.FindObjectsOfType<PickableComponent>().First(p => !p.Special);
            var backpack = Scene.ResolveId<IStorage>("backpack");
            // Sums the pickup's uid over every non-empty backpack cell, so a stack split across
            // cells still counts as one total.
            int Count() => backpack.Cells.Where(c => !c.IsEmpty() && c.Thing.Uid.Uid == pickup.Uid).Sum(c => c.Quantity);
            var before = Count();
            Player.SetPosition(pickup.transform.position + Vector3.up);
            Do("frames 1", "click _action", "frames 1");
            Assert.False(pickup.gameObject.activeSelf);
            // A single click must both deactivate the pickup and add exactly one of its item.
            Assert.Equal(before + 1, Count());
        }

        [Fact]
        public void ActionBuildsTheBeltConstructionAtTheAimedSpot()
        {
            var belt = Scene.ResolveId<IStorage>("belt");
            belt.Cells[4].Put(Scene.Resolve<Items>().Get("ThatchFoundation"), 2);
            var builder = Scene.Resolve<Builder>();
            Player.SetPosition(new Vector3(2, 1, 0));
            Player.LookAt(new Vector3(3, 0, 0));
            Do("frames 2", "click _action", "frames 1");
            // The start raft holds nine sections, so ten means one foundation was built, and one
            // of the two put in belt cell 4 was spent.
            Assert.Equal(10, builder.Sections.Count);
            Assert.Equal(1, belt.Cells[4].Quantity);
        }
    }
}
