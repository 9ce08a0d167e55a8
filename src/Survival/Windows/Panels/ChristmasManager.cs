/*
 * Both panels here drive station windows for a Unity game, with dependencies supplied through
 * Zenject. The panel host calls Attach, then Listen, and later Unlisten and Detach. Attach
 * captures the current station and its tree view, and Listen wires selection filters, view
 * callbacks and the input storage. Ingredients go into the station's input cells, and Refresh
 * keeps the collect button and the tree's decorations in step with them. OnCollect consumes the
 * recipe and rolls gifts into the output storage. OnTakeGiftAndClose moves those gifts and coins
 * to the player, gated by the ad-unlock flags, then closes the window.
 */
namespace Survival.Windows.Panels {
    using System.Collections.Generic;
    using System.Linq;
    using Acme.Analytics;
    using Acme.Gui.Controllers;
    using Acme.Gui.Controllers.Panels;
    using Acme.Gui.Interfaces;
    using Acme.Gui.Signals;
    using Acme.Localization.Controllers;
    using Advertising;
    using Advertising.Enums;
    using Construct.Model;
    using Containers;
    using Containers.Controllers;
    using Containers.Models;
    using Survival.Controllers;
    using Survival.Models;
    using Survival.Signals;
    using Survival.Views.Panels;
    using Survival.Widgets;
    using Things.Models;
    using UnityEngine;
    using Zenject;

    public class ChristmasManager : IPanel, IBackpack
    {
        /// <summary>
        /// The view, selection, container and station services are injected once and shared for the
        /// panel's lifetime; only the fields below them change per opening.
        /// </summary>
        private readonly UIChristmasPanel _view;
        private readonly SelectionManager _selection;
        private readonly AdvertiseManager _advertise;
        private readonly StationManager _stations;
        private readonly StackContainer _container;
        private readonly LocalizationManager _localization;
        private readonly UIDragItem _dragItem;
        private readonly AnalyticsManager _analytics;
        private readonly Builder _builder;
        private readonly BackpackClose _backpackClose;
        private readonly ScreenStateChange _stateChange;
        private readonly Transitions _transitions;
        private readonly ChristmasGifts _gifts;
        private readonly SaveGameManager _save;
        /// <summary>
        /// Index of the reward cell whose ad was last requested, read back when the video callback
        /// arrives.
        /// </summary>
        private int _clicked;
        /// <summary>
        /// Station being shown, taken from StationManager.Current in Attach; every other method
        /// assumes Attach has already set it.
        /// </summary>
        private StationInstance _instance;
        private ChristmasTreeView _tree;
        /// <summary>
        /// Cached result of Refresh: true only when every input cell holds at least its recipe
        /// amount, and OnCollect does nothing while it is false.
        /// </summary>
        private bool _isButtonActive;

        public string Uid { get { return "Christmas"; } }
       
        /// <summary>
        /// Holds the OnBack signal that OnTakeGiftAndClose fires last to leave the window.
        /// </summary>
        public class Transitions
        {
            public readonly OnBack Back;

            [Inject]
            public Transitions(WindowsController window, OnBack onBack)
            {
                this.Back = onBack;
            }
        }
        
        // свойство доступности интернета
        private static bool HasInternet
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }


        public ChristmasManager(UIChristmasPanel view, SelectionManager selection, AdvertiseManager advertise,
            StationManager stations, StackContainer container,
            LocalizationManager localization, UIDragItem dragItem,
            AnalyticsManager analytics, Builder builder,
            BackpackClose backpackClose, ScreenStateChange stateChange,
            Transitions transitions, ChristmasGifts gifts, SaveGameManager save
            )
        {
            this._view = view;
            this._selection = selection;
            this._advertise = advertise;
            this._stations = stations;
            this._container = container;
            this._localization = localization;
            this._dragItem = dragItem;
            this._analytics = analytics;
            this._builder = builder;
            this._backpackClose = backpackClose;
            this._stateChange = stateChange;
            this._transitions = transitions;
            this._gifts = gifts;
            this._save = save;
        }

        /// <summary>
        /// Attach must run before Listen, because Listen and the filters read _instance and Refresh
        /// reads _tree.
        /// </summary>
        public void Attach(Transform parent)
        {
            this._view.Attach(parent);
            this._instance = this._stations.Current;
            this._tree = this.FindTree();

        }

        public void Detach()
        {
            this._view.Detach();
        }

        /// <summary>
        /// Listen starts by registering the filters and the refresh callback, so that the first
        /// selection refresh already applies them.
        /// </summary>
        public void Listen()
        {
            this._selection.PutFilter(this.PutFilter);
            this._selection.Filter(this.FilterClick);

            this._selection.Listen(this.Refresh);
            this._selection.Register(this._instance.StorageInput);

            var name = this._localization.Get("Station." + this.Uid, this._instance.Name);
            this._view.Listen(name, this.OnCollect, this.OnTakeGiftAndClose, this.OnOpenCell, this._dragItem, this._instance.StorageOutput);
            this._view.ContainerListen(this.OnClick, this.OnDrag, this._instance.StorageInput);

            this._selection.Refresh();

            // The station always crafts its first recipe, and Refresh and OnCollect read
            // Recipes[0] directly too.
            this._instance.Manufacture.Recipe = this._instance.Recipes[0];

            // A gift left in output cell 0 means a previous collect was never taken, so the panel
            // reopens on the gift window instead of the craft window.
            if (this._instance.StorageOutput.Cells[0].Thing != null)
            {
                this._view.OpenTakeGiftsWindow(this._instance.StorageOutput.Cells, (int)this._instance.Data.First(x => x.Key == "Dublons").Value);
            }
            else
            {
                this._view.OpenCraftWindow(this._instance.Manufacture.Recipe);
            }

            // Data entries "Cell0" and "Cell1" hold 1 once that reward has been unlocked by an ad,
            // and the view is told to show them as unlocked.
            for (var i = 0; i < 2; i++)
            {
                var cell = this._instance.Data.FirstOrDefault(f => f.Key == "Cell" + i);
                if (cell != null && cell.Value == 1)
                {
                    this._view.Deactivate(i, true);
                }
            }

            this.Refresh();

        }

        /// <summary>
        /// Unlisten removes the same filters, callback and storage that Listen added, so that a
        /// later opening does not stack duplicate handlers.
        /// </summary>
        public void Unlisten()
        {
            this._selection.PutUnfilter(this.PutFilter);
            this._selection.Unfilter(this.FilterClick);
            this._selection.Unlisten(this.Refresh);
            this._selection.Unregister(this._instance.StorageInput);
            this._view.ContainerUnlisten(this._instance.StorageInput);
            this._view.Unlisten();
        }

        /// <summary>
        /// The index is stored because the video callback only receives the ad result.
        /// </summary>
        private void OnOpenCell(int index)
        {
            this._clicked = index;
            this._advertise.Controller.Video().Show(this.OnCompleteVideoCell);
        }

        private void OnCompleteVideoCell(Result advertiseResult)
        {
            // A skipped or failed video leaves the cell locked, and no analytics event is sent.
            if (advertiseResult != Result.Success)
                return;

            var id = "Cell" + this._clicked;

            // First throws if the station's Data has no matching "CellN" entry, so each such entry
            // must already exist.
            this._instance.Data.First(x => x.Key == id).Value = 1;

            this._view.Deactivate(this._clicked, false);

            var parameters = new Dictionary<string, object>
            {
                {"containerindex", this._clicked.ToString()}
            };

            this._analytics.Event("station.container.open", parameters);
        }
        /// <summary>
        /// The station uid, minus its first character, is used as the uid of the built object, and
        /// that object must carry a ChristmasTreeView component.
        /// </summary>
        public ChristmasTreeView FindTree()
        {
            var uid = this._instance.Uid.Remove(0, 1);
            return this._builder.Find(uid).GetComponent<ChristmasTreeView>();
        }

        /// <summary>
        /// Checks drops only when they target the input storage and the cell already has an item.
        /// The selected source item must be the same thing, and the total must fit one stack; for
        /// example, with a stack size of 20, a cell holding 15 plus a selection of 6 is refused.
        /// </summary>
        private bool PutFilter(Cell cell, int index, CellContainer storage)
        {
            if (storage.Storage.Uid == this._instance.StorageInput.Uid && cell != null && cell.Thing != null)
            {
                // With no recipe set, nothing can be dropped into an occupied input cell.
                if (this._instance.Manufacture.Recipe == null)
                    return false;

                var selected = storage.Storage.Selected;
                if (selected == null || selected.Thing == null || selected.Thing.Uid.Uid != cell.Thing.Uid.Uid)
                    return false;

                if (cell.Thing == null)
                    return true;

                if ((cell.Quantity + selected.Quantity) > selected.Thing.StackSize)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A click into input slot index is accepted only when the item is the ingredient the
        /// recipe lists at that same index, so each slot takes one specific ingredient.
        /// </summary>
        private bool FilterClick(Cell cell, int index, CellContainer storage)
        {
            if (storage.Storage.Uid == this._instance.StorageInput.Uid && cell != null && cell.Thing != null)
            {
                var ingridient = this._instance.Manufacture.Recipe.Consume[index];
                var currectCell = storage.Storage.Cells[index];
                if (ingridient.Thing.Uid != cell.Thing.Uid.Uid)
                    return false;

                if (currectCell.Thing == null)
                    return true;

                // A stack that would overflow the target cell is refused; for example, 18 already
                // in the cell plus 5 clicked with a stack size of 20 gives 23, which is too many.
                if ((currectCell.Quantity + cell.Quantity) > cell.Thing.StackSize)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Gifts are generated before the ingredients are removed, and Dublons is read after
        /// generation, so the window shows the freshly rolled amount.
        /// </summary>
        public void OnCollect()
        {
            if (this._isButtonActive)
            {
                this.GenerateGifts();
                for (var i = 0; i < this._instance.Recipes[0].Consume.Length; i++)
                {
                    // Consume[i] is taken from input cell i, which matches the slot-per-ingredient
                    // rule in FilterClick.
                    this._instance.StorageInput.Cells[i].Remove(this._instance.Recipes[0].Consume[i].Amount);
                }
                this._selection.Refresh();

                this._view.OpenTakeGiftsWindow(this._instance.StorageOutput.Cells, (int)this._instance.Data.First(x => x.Key == "Dublons").Value);
            }
        }

        /// <summary>
        /// Gift cell 0 is always offered. Gift cell 1 and the coins are paid out only when the
        /// matching video button is no longer enabled, which means its ad was watched: button 1
        /// gates the second gift and button 0 gates the coins.
        /// </summary>
        private void OnTakeGiftAndClose()
        {
            var cell = this._instance.StorageOutput.Cells[0];

            // If the backpack lacks space, the gift stays in the output cell and is not lost.
            if (this._container.IsEnoughSpace(cell.Thing.Uid, cell.Quantity))
            {
                this._container.Put(cell.Thing.Uid, cell.Quantity);
                cell.Reset();
            }

            cell = this._instance.StorageOutput.Cells[1];

            if (!this._view.IsVideoButtonEnable(1) && cell.Thing != null)
                if (this._container.IsEnoughSpace(cell.Thing.Uid, cell.Quantity))
                {
                    this._container.Put(cell.Thing.Uid, cell.Quantity);
                    cell.Reset();
                }

            if (!this._view.IsVideoButtonEnable(0))
            {
                this._save.GetPlayer().Dublon += (int)this._instance.Data.First(x => x.Key == "Dublons").Value;
                this._instance.Data.First(x => x.Key == "Dublons").Value = 0;
            }

            // The unlock flags are cleared after payout, so the next round's extra rewards need
            // fresh ads.
            for (var i = 0; i < 2; i++)
            {
                var id = "Cell" + i;
                this._instance.Data.First(x => x.Key == id).Value = 0;
            }

            this._selection.Refresh();
            // Firing the output storage notifies its listeners that the cells changed.
            this._instance.StorageOutput.Fire();

            this._view.OpenCraftWindow(this._instance.Recipes[0]);

            // Closing runs in this order: backpack, then screen state, then the back transition.
            this._backpackClose.Fire();
            this._stateChange.Fire(ScreenState.None);
            this._transitions.Back.Fire();
        }

        /// <summary>
        /// Runs on every selection change and at the end of Listen, recomputing the button state
        /// from the input cells against Recipes[0].
        /// </summary>
        private void Refresh()
        {
            this._isButtonActive = true;
            for (var i = 0; i < this._instance.Recipes[0].Consume.Length; i++)
            {
                if (this._instance.StorageInput.Cells[i].Quantity < this._instance.Recipes[0].Consume[i].Amount)
                {
                    this._isButtonActive = false;
                    break;
                }
            }

            this.RefreshToys();
            this._view.SetActiveCollect(this._isButtonActive);
            this._view.Refresh(this._instance.StorageInput);
            this._view.Refresh(this._instance.StorageOutput);
        }

        /// <summary>
        /// Decoration i on the tree is shown only while input cell i holds enough of ingredient i,
        /// so the tree fills in as ingredients are added.
        /// </summary>
        private void RefreshToys()
        {
            for (var i = 0; i < this._instance.Recipes[0].Consume.Length; i++)
            {
                if (this._instance.StorageInput.Cells[i].Quantity < this._instance.Recipes[0].Consume[i].Amount)
                {
                    this._tree.Hide(i);
                }
                else
                {
                    this._tree.Show(i);
                }
            }
        }

        /// <summary>
        /// Unity's integer Random.Range excludes its upper bound, so gift 1 gets 1 to 4 items, gift
        /// 2 gets 10 to 19, and the coins are 50 to 149. The two gift picks are independent, so
        /// they may be the same item.
        /// </summary>
        public void GenerateGifts()
        {
            var index = Random.Range(0, this._gifts.List.Count);
            var name = this._gifts.List[index];
            var quantity = Random.Range(1, 5);
            var item = this._gifts.Get(name);
            // The trailing 0 is passed through to Cell.Set unchanged.
            this._instance.StorageOutput.Cells[0].Set(item, quantity, 0);
            
            index = Random.Range(0, this._gifts.List.Count);
            name = this._gifts.List[index];
            quantity = Random.Range(10, 20);
            item = this._gifts.Get(name);
            this._instance.StorageOutput.Cells[1].Set(item, quantity, 0);

            quantity = Random.Range(50, 150);
            this._instance.Data.First(x => x.Key == "Dublons").Value = quantity;
        }

        /// <summary>
        /// Clicks and drags from the view are forwarded to the shared selection, which then applies
        /// the filters above.
        /// </summary>
        private void OnClick(int index, IStorage storage)
        {
            this._selection.OnClick(index, storage);
        }
        private void OnDrag(int index, IStorage storage)
        {
            this._selection.OnDrag(index, storage);
        }
    }
}
