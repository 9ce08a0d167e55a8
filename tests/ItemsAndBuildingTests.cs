/*
 * Checks the item economy of the Game scene end to end: the start inventory and raft, persistence
 * across runs, storage filling and extension, using and crafting items, level-gated recipes, loot
 * rolls, stations, building previews and floating pickups. Each test calls StartGame, which resets
 * the runner and can seed the saved backpack through PlayerPrefs before loading. The test then
 * drives the UI with Do command strings. Results are read in two ways: Cell parses the
 * Runner.Screen text dump for what a slot shows, and Count sums quantities in storage models
 * resolved from the scene. CraftAndBuild chains the crafting window and the action button, so the
 * station tests rest on the crafting recipes and the start raft layout.
 */
using System;
using System.Linq;
using Acme.Gui.Controllers;
using Construct.Model;
using Containers;
using Host;
using Survival.Components;
using Survival.Controllers;
using Survival.Windows;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Items moving between storages, crafting, stations, loot,
    /// building and floating pickups, each run in the Game scene from a fresh save folder.
    /// </summary>
    public class ItemsAndBuildingTests : SceneTest
    {
        private static void StartGame(string savedBackpack = null)
        {
            // The saved backpack is written after Reset and before Load, so it is in place when
            // the scene loads.
            Runner.Reset();
            if (savedBackpack != null) PlayerPrefs.SetString("Containers.Backpack", savedBackpack);
            Runner.Load("Game");
            Runner.Frames(5);
        }

        /// <summary>
        /// The "thing quantity" a cell of the open backpack window shows, e.g. Cell("Backpack.0").
        /// </summary>
        private static string Cell(string name)
        {
            // Looks for the first dump lines containing "/name/_thing: " and "/name/_quantity: ";
            // the surrounding slashes keep Backpack.1 from matching Backpack.10. The two values
            // are joined with a space, giving e.g. "Wood 5", or an empty string when the cell
            // shows no thing.
            var lines = Runner.Screen().Split('\n');
            var thing = lines.FirstOrDefault(l => l.Contains("/" + name + "/_thing: "));
            var quantity = lines.FirstOrDefault(l => l.Contains("/" + name + "/_quantity: "));
            return thing == null ? string.Empty : thing.Split(": ")[1] + " " + quantity.Split(": ")[1];
        }

        private static int Count(IStorage storage, string thing)
        {
            // Zero when no cell holds the thing; stacks spread over several cells are added
            // together.
            return storage.Cells.Where(c => !c.IsEmpty() && c.Thing.Uid.Uid == thing).Sum(c => c.Quantity);
        }

        private static IStorage Backpack => Scene.ResolveId<IStorage>("backpack");

        /// <summary>
        /// Crafts a construction in the crafting window, then builds it on the raft spot with the action button.
        /// </summary>
        private static void CraftAndBuild(string uid, Vector3 spot)
        {
            // The crafted item goes into the player's storages; the player then stands one unit
            // above and one behind the spot, aims at it and builds with the action button.
            Do("click _crafting", "click " + uid, "click _craft", "click _close");
            var player = Scene.Resolve<Survival.Views.Movement>();
            player.SetPosition(spot + new Vector3(0, 1, -1));
            player.LookAt(spot);
            Do("frames 2", "click _action", "frames 1");
        }

        [Fact]
        public void NewGameGivesStartItemsAndRaft()
        {
            StartGame();
            Do("click _backpack", "frames 1");

            Assert.Equal("Wood 5", Cell("Backpack.0"));
            Assert.Equal("WaterBottle 1", Cell("Backpack.3"));
            Assert.Equal("Plastic 3", Cell("Belt.0"));
            var sections = Scene.Resolve<Builder>().Sections;
            // The start raft is nine foundations; tests that build one more expect ten sections.
            Assert.Equal(9, sections.Count(s => s.Element == "ThatchFoundation"));
        }

        [Fact]
        public void InventoryAndRaftAreKeptAcrossRuns()
        {
            StartGame();
            // Two clicks move the wood from slot 0 to slot 10, and Builder.Create adds a tenth
            // foundation, so both changes must survive the quit.
            Do("click _backpack", "click Backpack.0", "click Backpack.10", "frames 1");
            var builder = Scene.Resolve<Builder>();
            Assert.True(builder.Create(Scene.Resolve<Constructions>().Find("ThatchFoundation"), Construct.Air.Air.Ground,
                new Vector3(3, 0, 0), Quaternion.identity));
            Do("quit");

            StartGame();
            Do("click _backpack", "frames 1");
            Assert.Equal(string.Empty, Cell("Backpack.0"));
            Assert.Equal("Wood 5", Cell("Backpack.10"));
            Assert.Equal(10, Scene.Resolve<Builder>().Sections.Count);

            // With no player object to save, the autosave still waits its 15 s: play time grows by 15, not each frame.
            Scene.Resolve<Survival.Views.Movement>().gameObject.SetActive(false);
            Do("frames 460");
            Assert.Equal(15, Scene.Resolve<Statistics.StatisticsManager>().Get("player.gameTime"));
        }

        [Fact]
        public void BackpackOpensWithInventoryAndCloses()
        {
            StartGame();
            Do("click _backpack", "frames 1");
            var screen = Runner.Screen();
            Assert.Contains("_dragInventory/_header: Backpack", screen);
            Assert.Contains("_inventoryInfo/_header: Equipment", screen);

            Do("click _close", "frames 2");
            Assert.DoesNotContain("_dragInventory/_header", Runner.Screen());
        }

        [Fact]
        public void PickedUpItemsLandInBackpackUntilFull()
        {
            StartGame();
            var addItem = Scene.Resolve<Survival.Signals.AddItem>();
            // A single batch of 20 stones lands whole.
            addItem.Fire("Stone", 20);
            Assert.Equal(20, Count(Backpack, "Stone"));

            // Eleven more batches leave no empty backpack cell.
            for (var i = 0; i < 11; i++)
            {
                addItem.Fire("Stone", 20);
            }

            Assert.True(Backpack.Cells.All(c => !c.IsEmpty()));
            var stones = Count(Backpack, "Stone");
            // Into the full backpack, only 2 of the 40 ropes are expected to fit, and no stone is
            // displaced.
            addItem.Fire("Rope", 40);
            Assert.Equal(stones, Count(Backpack, "Stone"));
            Assert.Equal(2, Count(Backpack, "Rope"));
        }

        [Fact]
        public void BackpackExtensionPaysAndResizes()
        {
            StartGame();
            // The extension costs 100; after paying, slot 19 exists, and moving the wood there
            // proves it.
            Do("click _backpack", "frames 1", "click _dragInventory/_extend", "frames 1");
            Assert.Contains("_notEnoughSpace/_cost: 100", Runner.Screen());

            Do("click _notEnoughSpace/_extend", "frames 1", "click Backpack.0", "click Backpack.19", "frames 1");
            Assert.Equal("Wood 5", Cell("Backpack.19"));
            // 100000 is the dublon balance of a new save.
            Assert.Equal(100000 - 100, Scene.Resolve<SaveGameManager>().GetPlayer().Dublon);
        }

        [Fact]
        public void DrinkingUsesTheBottleAndGivesItBackEmpty()
        {
            StartGame();
            // Drinking replaces the water bottle in its cell with one empty bottle.
            Do("click _backpack", "click Backpack.3", "click _use", "frames 1");

            Assert.Equal("EmptyBottle 1", Cell("Backpack.3"));
            Assert.Equal(0, Count(Backpack, "WaterBottle"));

            // The used-up bottle is no longer picked: the next click picks Wood, nothing swaps.
            Do("click Backpack.0", "frames 1");
            Assert.Equal("EmptyBottle 1", Cell("Backpack.3"));
            Assert.Equal("Wood 5", Cell("Backpack.0"));

            // Coconuts eaten up, then a pickup lands in their cell: Use with no pick eats none.
            Do("click Backpack.0", "click Backpack.2", "click _use", "click _use");
            Scene.Resolve<Survival.Signals.AddItem>().Fire("Coconut", 2);
            Do("click _use", "frames 1");
            Assert.Equal("Coconut 2", Cell("Backpack.2"));
        }

        [Fact]
        public void CraftingTakesIngredientsAndGivesTheItem()
        {
            StartGame();
            Do("click _crafting", "frames 1", "click WoodenSpear", "frames 1");
            // "Wood 5/2" reads as 5 held of the 2 needed.
            Assert.Contains("_ingredient0: Wood 5/2", Runner.Screen());

            Do("click _craft", "frames 1");
            var belt = Scene.ResolveId<IStorage>("belt");
            // The spear took 2 of the 5 wood and one rope; it may land in the backpack or the
            // belt, so both are summed.
            Assert.Equal(3, Count(Backpack, "Wood"));
            Assert.Equal(1, Count(Backpack, "Rope"));
            Assert.Equal(1, Count(Backpack, "WoodenSpear") + Count(belt, "WoodenSpear"));
        }

        [Fact]
        public void RecipeAboveThePlayersLevelShowsTheLevelUntilReached()
        {
            StartGame();
            // A recipe made by hand is sent straight through the RecipeSelect signal, so the test
            // does not depend on the recipe list.
            var recipe = new Construct.Model.Description.Recipe
            {
                Uid = "LevelGated",
                Level = 1,
                Result = new Things.Models.Ingredient { Thing = new Things.Models.ThingType("Chest"), Amount = 1, Item = Scene.Resolve<Things.Models.Items>().Get("Chest") }
            };
            var select = Scene.Resolve<Survival.Signals.RecipeSelect>();
            Do("click _crafting");
            select.Fire(recipe);
            Assert.Contains("_craftInfo/_level: 2", Runner.Screen());
            // Do returns the runner's reply, and this text shows the click was refused while the
            // level is too low.
            Assert.Contains("no active button _craft", Do("click _craft"));

            Scene.Resolve<Survival.Signals.AddExpirience>().Fire(130);
            // After the level-up the recipe is selected again so the window refreshes before
            // crafting.
            select.Fire(recipe);
            Do("click _craft");
            Assert.Equal(1, Count(Scene.ResolveId<IStorage>("belt"), "Chest"));
        }

        [Fact]
        public void LootIsTakenIntoTheBackpack()
        {
            StartGame();
            var go = new GameObject("Zombie");
            var drop = go.AddComponent<DropContainerComponent>();
            drop.Uid = "ZombieSoldier";
            drop.Type = DropContainerManager.Container.ContainerType.Enemy;
            var manager = Scene.Resolve<DropContainerManager>();
            manager.CreateContainer(drop);
            manager.OpenContainer(go);
            Do("frames 1");
            // The rolled loot is copied as uid and quantity pairs before taking, together with the
            // backpack counts, so each item's gain can be checked on its own.
            var loot = manager.Current.ItemsToDrop.Cells.Select(c => (c.Thing.Uid.Uid, c.Quantity)).ToArray();
            Assert.Contains("_dropContainer/_header", Runner.Screen());
            var before = loot.Select(l => Count(Backpack, l.Item1)).ToArray();

            Do("click _onTakeAll", "frames 2");
            for (var i = 0; i < loot.Length; i++)
            {
                // Each looted item must grow by exactly the quantity the container held.
                Assert.Equal(before[i] + loot[i].Item2, Count(Backpack, loot[i].Item1));
            }

            // More attempts than items: each item drops once. Trash alone: nothing drops. Either way the roll ends.
            var model = Scene.Resolve<Survival.Models.DropContainers>().Get("ZombieSoldier").OpenedContainer;
            model.MinCommon = model.MaxCommon = 4;
            Assert.Equal(new[] { "RawFish", "Rope", "Stone" }, model.GetEntries().Select(e => e.Uid).OrderBy(u => u));
            model.Items = new System.Collections.Generic.List<Survival.Models.ItemEntry> { new Survival.Models.ItemEntry { Uid = "Trash" } };
            Assert.Empty(model.GetEntries());
        }

        [Fact]
        public void ClosedChestBreaksAfterVideoAndOpenChestLootIsDoubled()
        {
            StartGame();
            // The player swims to the first island through its marker and video, where the locked
            // box stands; the box's marker name is built from its instance id.
            Do("click Marker.Island.1/_button", "click _swimToIsland/_button", "click _swimIsland/_video", "frames 2");
            var marker = "click Marker." + Runner.Hierarchy().First(g => g.name == "DropContainer.LockedBox").GetInstanceID() + "/_button";
            Do(marker, "frames 1");
            Assert.Contains("_dropContainerClosed/_inventory/_prefab(Clone)/_name: Stone", Runner.Screen());
            // Offline, breaking the box fails with the internet alert, and the container stays
            // closed storage.
            Environment.SetEnvironmentVariable("PROGRAM_OFFLINE", "1");
            Do("click _onBreak", "frames 1");
            Assert.Contains("_alertAttention/_description: Check your internet connection", Runner.Screen());
            var manager = Scene.Resolve<DropContainerManager>();
            Assert.Equal(DropContainerManager.Container.ContainerType.StorageClose, manager.Current.Type);

            // Clearing the variable goes back online; the same marker then breaks the box open.
            Environment.SetEnvironmentVariable("PROGRAM_OFFLINE", null);
            Do(marker, "frames 1", "click _onBreak", "frames 1");
            Assert.Contains("_dropContainer/_header", Runner.Screen());
            var loot = manager.Current.ItemsToDrop.Cells.First(c => !c.IsEmpty());
            var uid = loot.Thing.Uid.Uid;
            var before = Count(Backpack, uid) + Count(Scene.ResolveId<IStorage>("belt"), uid);
            var quantity = loot.Quantity;
            Do("click _onTakeAll", "frames 1", "click _doubleReward/_video", "frames 1");
            // Taking everything and then watching the double-reward video gives the quantity
            // twice, counted over backpack and belt.
            Assert.Equal(before + 2 * quantity, Count(Backpack, uid) + Count(Scene.ResolveId<IStorage>("belt"), uid));
        }

        [Fact]
        public void StationsFillAndEmpty()
        {
            // 11 saved wood beside the start's 5: enough for the stations, 5 left in Backpack.0 once the chest
            // is made; rope and plastic for the lobster trap and the tree's toys.
            StartGame("{\"Size\":15,\"Cells\":[{\"Uid\":\"Wood\",\"Quantity\":11},{\"Uid\":\"Rope\",\"Quantity\":2},{\"Uid\":\"Plastic\",\"Quantity\":6}]}");
            var builder = Scene.Resolve<Builder>();
            var stations = Scene.Resolve<StationManager>();
            var backpackWindow = Scene.Resolve<WindowsController>().Window<BackpackManager, string>();

            // Chest: wood goes in and comes back out.
            CraftAndBuild("Chest", new Vector3(1, 0, 1));
            // The station is looked up from the newest section, which is the chest just built.
            var chest = stations.Select(builder.Sections.Last());
            backpackWindow.Fire("Chest");
            // The wood goes from Backpack.0 into the chest's input cell 2, and
            // Builder.IsItemInChest then finds it.
            Do("frames 1", "click Backpack.0", "click Input.2", "frames 1");
            Assert.Equal("Wood 5", Cell("Input.2"));
            Assert.True(builder.IsItemInChest("Wood"));
            Do("click Input.2", "click Backpack.12", "frames 1");
            Assert.True(chest.StorageInput.Cells.All(c => c.IsEmpty()));
            Assert.Equal("Wood 5", Cell("Backpack.12"));
            Do("click _close", "frames 1");

            // Collector: makes a water bottle every 3 seconds; its clock set far back, it has filled
            // its 4 cells of 5, and the 2 open ones are collected into the backpack.
            CraftAndBuild("RainCatcher", new Vector3(0, 0, 1));
            stations.Select(builder.Sections.Last()).Manufacture.Time = 1;
            backpackWindow.Fire("Collector");
            Do("frames 40");
            Assert.Equal("WaterBottle 5", Cell("Output.3"));
            Do("click _collect", "frames 1");
            // 11 is the new game's one water bottle plus two collected cells of 5.
            Assert.Equal(11, Count(Backpack, "WaterBottle"));
            Do("click _close", "frames 1");

            // Fabric: the lobster trap in the water; its clock set far back, its catch is collected.
            CraftAndBuild("LobsterTrap", new Vector3(-1, 0, 2));
            stations.Select(builder.Sections.Last()).Manufacture.Time = 1;
            backpackWindow.Fire("Fabric");
            Do("frames 40");
            Assert.Contains("_header: Lobster trap", Runner.Screen());
            Do("click _collect", "frames 1");
            Assert.True(Count(Backpack, "Lobster") > 0);
            Do("click _close", "frames 1");

            // Christmas tree: the four crafted toys hang on the tree and give gifts.
            CraftAndBuild("ChristmasTree", new Vector3(2, 0, 2));
            var tree = stations.Select(builder.Sections.Last());
            // The toys are crafted in this order, and toy i is moved into input cell i.
            var toys = new[] { "ChristmasToyStar", "ChristmasToyRed", "ChristmasToyYellow", "ChristmasToyBlue" };
            foreach (var toy in toys)
            {
                Do("click _crafting", "click " + toy, "click _craft", "click _close");
            }

            backpackWindow.Fire("Christmas");
            Do("frames 1");
            var belt = Scene.ResolveId<IStorage>("belt");
            for (var i = 0; i < toys.Length; i++)
            {
                // Each crafted toy is found in the belt by uid, since its belt cell index is not
                // fixed.
                var index = Array.FindIndex(belt.Cells, c => !c.IsEmpty() && c.Thing.Uid.Uid == toys[i]);
                Do("click Belt." + index, "click Input." + i);
            }

            Do("frames 1");
            Assert.Contains("Raft/ChristmasTree/_toys: Toys: on on on on", Runner.Screen());
            Do("click _collect", "frames 1");
            // Collecting takes the toys off the tree and leaves a gift in output cell 0.
            Assert.True(tree.StorageInput.Cells.All(c => c.IsEmpty()));
            Assert.False(tree.StorageOutput.Cells[0].IsEmpty());
        }

        [Fact]
        public void RainCatcherCollectsTheCellsAVideoUnlocked()
        {
            StartGame();
            CraftAndBuild("RainCatcher", new Vector3(0, 0, 1));
            Do("click _action", "frames 1");
            Assert.Contains("_header: Rain catcher", Runner.Screen());
            var catcher = Scene.Resolve<StationManager>().Current;
            var bottle = Scene.Resolve<Things.Models.Items>().Get("WaterBottle");
            // Two output cells are filled directly with 5 bottles each, so the test controls which
            // cells hold bottles.
            catcher.StorageOutput.Cells[2].Put(bottle, 5);
            catcher.StorageOutput.Cells[3].Put(bottle, 5);

            Do("click _openCell0", "click _collect", "frames 1");
            Assert.True(catcher.StorageOutput.Cells[2].IsEmpty());
            // Only cell 2 is collected; cell 3 keeps its 5 bottles.
            Assert.Equal(5, catcher.StorageOutput.Cells[3].Quantity);
        }

        [Fact]
        public void ChristmasGiftLeftForLackOfRoomIsTakenLater()
        {
            StartGame();
            CraftAndBuild("ChristmasTree", new Vector3(0, 0, 1));
            // Gift 1 was taken earlier, gift 0 stayed for lack of room: the tree reopens on it.
            var tree = Scene.Resolve<StationManager>().Select(Scene.Resolve<Builder>().Sections.Last());
            // The candles stand for a gift left in cell 0; the video gift and the take button must
            // empty it and close the window.
            tree.StorageOutput.Cells[0].Put(Scene.Resolve<Things.Models.Items>().Get("Candle"), 3);
            Do("click _action", "frames 1", "click _videoGift", "click _takeGifts", "frames 1");
            Assert.True(tree.StorageOutput.Cells[0].IsEmpty());
            Assert.DoesNotContain("_christmas/", Runner.Screen());
        }

        [Fact]
        public void PreviewTurnsRightOrWrongAndAcceptBuilds()
        {
            StartGame();
            var preview = Scene.Resolve<BuilderPreviewManager>();
            var constructions = Scene.Resolve<Constructions>();
            var builder = Scene.Resolve<Builder>();
            string icon;
            bool isCheck;

            // A foundation from the crafting window: wrong over open sea, right next to the 3x3 start raft,
            // and built there from the action button.
            Do("click _crafting", "click ThatchFoundation", "click _craft", "click _close");
            var player = Scene.Resolve<Survival.Views.Movement>();
            var belt = Scene.ResolveId<IStorage>("belt");
            player.SetPosition(new Vector3(2, 1, 0));
            // From x 2 the target x 4.5 lies past the raft's edge over open sea, so the preview is
            // wrong; x 3 is next to the raft and right.
            player.LookAt(new Vector3(4.5f, 0, 0));
            Do("frames 2");
            Assert.Contains("_builderPreview/_state: ThatchFoundation: wrong", Runner.Screen());
            player.LookAt(new Vector3(3, 0, 0));
            Do("frames 2");
            Assert.Contains("_builderPreview/_state: ThatchFoundation: right", Runner.Screen());
            Do("click _action", "frames 1");
            Assert.Equal(10, builder.Sections.Count);
            // Building used up the one crafted foundation in the belt.
            Assert.Equal(0, Count(belt, "ThatchFoundation"));

            // The same spot again is taken: wrong, and Accept builds nothing.
            preview.Show(new Vector3(2, 1, 0), new Vector3(3, 0, 0), constructions.Find("ThatchFoundation"), out icon, out isCheck);
            Assert.False(isCheck);
            Assert.Contains("_builderPreview/_state: ThatchFoundation: wrong", Runner.Screen());
            Assert.False(preview.Accept());
            Assert.Equal(10, builder.Sections.Count);

            // Built from the action button, a station: aimed at, its use takes over and the preview goes.
            belt.Cells[4].Put(Scene.Resolve<Things.Models.Items>().Get("RainCatcher"), 1);
            player.LookAt(new Vector3(1, 0, 1));
            Do("frames 2");
            Assert.Contains("_builderPreview/_state: RainCatcher: right", Runner.Screen());
            Do("click _action", "frames 1");
            Assert.Equal(11, builder.Sections.Count);
            Assert.DoesNotContain("_builderPreview/_state", Runner.Screen());

            // A door between the viewer and a free spot makes it wrong.
            var foundation = constructions.Find("ThatchFoundation");
            // A free spot beside the raft at z 1 is first shown as right, so the later wrong
            // result comes only from the box.
            Assert.True(preview.Show(new Vector3(2, 1, 1), new Vector3(3, 0, 1), foundation, out icon, out isCheck) && isCheck);
            var door = new GameObject("Door").AddComponent<BoxCollider>();
            door.size = new Vector3(0.2f, 0.2f, 0.2f);
            // The segment from the viewer at (2, 1, 1) to the target at (3, 0, 1) passes through
            // (2.3, 0.7, 1), so the small box sits right on the line of sight.
            door.transform.position = new Vector3(2.3f, 0.7f, 1);
            preview.Show(new Vector3(2, 1, 1), new Vector3(3, 0, 1), foundation, out icon, out isCheck);
            Assert.False(isCheck);
        }

        [Fact]
        public void PickupsFloatPastTheRaftAndAreRetired()
        {
            StartGame();
            Do("frames 600");
            var floating = Object.FindObjectsOfType<FloatingItemComponent>();
            Assert.NotEmpty(floating);
            // Ordering by descending z and taking the last gives the pickup with the smallest z.
            var first = floating.OrderByDescending(f => f.Position.z).Last();
            var z = first.Position.z;
            Do("frames 30");
            // Thirty frames later that pickup's z has dropped, so pickups drift toward negative z.
            Assert.True(first.Position.z < z);

            Do("frames 3000");
            // The array found earlier is checked again: after 3000 more frames at least one of
            // those pickups must be deactivated.
            Assert.Contains(floating, f => !f.gameObject.activeSelf);
        }
    }
}
