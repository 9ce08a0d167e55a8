/*
 * Drives the crafting info panel for one selected recipe. A RecipeSelect signal calls SetRecipe,
 * which fills the panel with ingredient and tool icons counted against the inventory and then
 * calls RefreshButton to pick the button state. The panel's craft callback runs OnCraft, which
 * applies the recipe through the CraftingQueue, puts the result on the belt, and reports
 * statistics, analytics and tutorial events. The observable crafting flag is shared with the
 * ObserverManager and gates SetRecipe: while it is true, new selections are ignored. Listen must
 * run before use, since it clears the selection and caches the player JSON that RefreshButton
 * reads.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Construct.Model;
using Construct.Model.Description;
using Containers.Controllers;
using Observer;
using Observer.Models;
using Quests;
using Save.Models;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Interfaces;
using Survival.Signals;
using Survival.Views.Panels;
using Things;
using Things.Enums;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Windows.Panels
{
    public class CraftInfoManager : IPanel, ICrafting
    {
        private readonly UICraftInfoPanel _panel;
        private readonly Items _db;

        private readonly CraftingQueue _queue;
        private readonly StackContainer _inventory;
        private readonly HudBeltManager _beltManager;

        private readonly ObserverManager _observerManager;
        private readonly EventMessage _eventMessage;
        private readonly LocalizationManager _localization;
        private readonly RecipeSelect _onSelect;
        private readonly StatisticsInc _statisticsInc;
        private readonly PlayerManager _playerManager;
        private readonly AnalyticsManager _analytics;
        private readonly Transitions _transitions;
        private readonly ItemCrafted _onItemCrafted;
        private readonly Builder _builder;
        private readonly QuestManager _questManager;
        private readonly TutorialManager _tutorialManager;

        public string Uid => "CraftInfo";

        /// <summary>
        /// Craft amount passed to Check and Apply; it is only assigned here, so each craft uses 1.
        /// </summary>
        private int _quantity = 1;
        private Recipe _selected;

        /// <summary>
        /// Registered by reference with the ObserverManager in the constructor, so observers see
        /// the same flag that this class sets through _isCrafting.
        /// </summary>
        private readonly Observable<bool> _observerIsCrafting = new Observable<bool>("IsCrafting", true);
        private bool _isCrafting
        {
            get { return _observerIsCrafting.Value;}
            set { _observerIsCrafting.SetValue(value);}
        }

        private PlayerJson _player;

        public CraftInfoManager(UICraftInfoPanel panel, Items db,
            AnalyticsManager analytics, CraftingQueue queue,
            StackContainer inventory, LocalizationManager localization,
            RecipeSelect onSelect, StatisticsInc statisticsInc,
            PlayerManager playerManager, Transitions transitions,
            HudBeltManager beltManager, ObserverManager observerManager,
            EventMessage eventMessage, QuestManager questManager,
            ItemCrafted onItemCrafted, TutorialManager tutorialManager,
            Builder builder)
        {
            _analytics = analytics;
            _queue = queue;
            _inventory = inventory;
            _localization = localization;
            _onSelect = onSelect;
            _statisticsInc = statisticsInc;
            _playerManager = playerManager;
            _panel = panel;
            _db = db;
            _transitions = transitions;
            _beltManager = beltManager;
            _observerManager = observerManager;
            _eventMessage = eventMessage;
            _onItemCrafted = onItemCrafted;
            _tutorialManager = tutorialManager;
            _builder = builder;
            _questManager = questManager;
            _observerManager.RegisterObservable(ref _observerIsCrafting);
        }

        public void Attach(Transform parent)
        {
            _panel.Attach(parent);
        }

        public void Detach()
        {
            _panel.Detach();
        }

        public void Listen()
        {
            _panel.Listen(OnCraftStart, OnCraft, OnInventory, RefreshButton);
            _onSelect.Listen(SetRecipe);
            _onItemCrafted.Listen(OnItemCrafted);
            
            // Each opening starts with nothing selected, so RefreshButton returns through its null
            // branch; that is why it can run before _player is fetched below.
            _panel.Deselect();
            _selected = null;
            RefreshButton();

            // Cached once per Listen; RefreshButton compares its Level with the recipe's Level.
            _player = _playerManager.GetPlayerJson();
        }

        public void Unlisten()
        {
            // Unsubscribes the same three sources that Listen subscribed.
            _panel.Unlisten();
            _onItemCrafted.Unlisten(OnItemCrafted);
            _onSelect.Unlisten(SetRecipe);
        }

        private void OnCraftStart()
        {
            // Blocks SetRecipe until OnCraft clears the flag.
            _isCrafting = true;
        }

        private void OnItemCrafted()
        {
            // Uses the result item of whichever recipe is currently selected.
            _beltManager.OnBelt(_selected.Result.Item);
        }

        private void OnInventory()
        {
            // Opens the backpack window, passing it this string.
            _transitions.Backpack.Fire("InventoryInfoNEW");
        }

        /// <summary>
        /// Chooses the button state by priority: the player's level is too low, then there is no
        /// inventory space for the result, then a unique item is already owned, and otherwise the
        /// button is enabled only if the queue can make one.
        /// </summary>
        private void RefreshButton()
        {
            if (_selected == null)
            {
                _panel.SetCraft(false);
                _panel.SetLabel(false);
            
                return;
            }

            if (_player.Level < _selected.Level)
            {
                // Adds the same +1 offset that ExpirienceManager applies to the player's level, so
                // a recipe of level 2 shows 3.
                _panel.SetLevel(_selected.Level + 1);
            }
            else if (!_inventory.IsEnoughSpace(_selected.Result.Thing, _selected.Result.Amount))
            {
                _panel.SetInventoryButton();
            }
            else if (CheckForUniqueBuildedItem() || CheckForUniqueTools())
            {
                _panel.SetCraft(false);
                _panel.SetLabel(true);
            }
            else
            {
                // Checks for a quantity of one, independent of _quantity.
                _panel.SetCraft(_queue.Check(_selected, 1));
                _panel.SetLabel(false);
            }
        }

        /// <summary>
        /// Returns false without crafting when the quantity is below 1, nothing is selected, or the
        /// queue check fails. The unique checks run again here, so an owned single-build item or
        /// tool is refused even if the button was enabled.
        /// </summary>
        private bool OnCraft()
        {
            if (_quantity < 1 || _selected == null ||
                !_queue.Check(_selected, _quantity)) return false;

            Debug.Log("craft");

            if (CheckForUniqueTools() || CheckForUniqueBuildedItem())
            {
                // Clears the selection and the crafting flag so that later selections are accepted
                // again.
                D.Log("Unique");
                _selected = null;
                _isCrafting = false;
                return false;
            }
            
            // Runs only after Check has passed; the belt update and all reporting follow it.
            _queue.Apply(_selected, _quantity);
            _beltManager.OnBelt(_selected.Result.Item);

            // Ingredients with an empty Uid are shown as empty slots in SetRecipe and are left out
            // of the analytics payload; ToDictionary throws if two remaining ingredients share a
            // Uid.
            var ingridients = _selected.Ingredients
                .Where(ingredient => !string.IsNullOrEmpty(ingredient.Thing.Uid));
          
            var data = new Dictionary<string, object>
            {
                {"type", _selected.Kind.ToString()},
                {"item", _selected.Uid},
                {"quantity", _quantity.ToString()},
                {
                    "ingredients", ingridients.ToDictionary(t => t.Thing.Uid,
                        t => t.Amount.ToString())
                }
            };

            // The counter key is per recipe, for example craft.item.WoodenSpear.
            _statisticsInc.Fire("craft.item." + _selected.Uid);

            // During the tutorial, a listed item only reports when its matching quest has started:
            // crafting WoodenSpear with Tutorial03 started fires CraftWoodenSpear as Finish.
            if (_tutorialManager.GetJson().IsTutorialDone == false)
            {
                if ((_selected.Uid == "WoodenSpear" && _questManager.Started.Exists(p => p.Uid == "Tutorial03" ))
                    || (_selected.Uid == "Fishingrod" && _questManager.Started.Exists(p => p.Uid == "Tutorial04" ))
                    || (_selected.Uid == "RainCatcher" && _questManager.Started.Exists(p => p.Uid == "Tutorial07" ))
                    || (_selected.Uid == "Bonfire" && _questManager.Started.Exists(p => p.Uid == "Tutorial05" )))
                {
                    _eventMessage.Fire("Craft" + _selected.Uid, EventMessageType.Finish);
                }
            }

            _analytics.Event("game.craft.item", data);

            _isCrafting = false;

            // Rebuilds the icons so ingredient totals show the inventory after this craft. It runs
            // after the flag is cleared, because SetRecipe returns early while crafting.
            SetRecipe(_selected);

            return true;
        }

        /// <summary>
        /// A single-build result counts as already owned if it is in a chest, already built, or in
        /// the inventory.
        /// </summary>
        private bool CheckForUniqueBuildedItem()
        {
            Debug.Log(_selected.Result.Thing.Uid);
            return _selected.Result.Item.Kind == ThingClass.SingleBuild &&
                    (_builder.IsItemInChest(_selected.Result.Thing.Uid) ||
                    _builder.IsItemAlreadyBuilded(_selected.Result.Thing.Uid) ||
                    _inventory.Contains(_selected.Result.Thing));
        }

        /// <summary>
        /// A tool counts as owned if it is in the inventory or a chest; built copies are not
        /// checked here.
        /// </summary>
        private bool CheckForUniqueTools()
        {
            return _selected.Result.Item.Kind == ThingClass.Tools && (
                _inventory.Contains(_selected.Result.Thing) || _builder.IsItemInChest(_selected.Result.Thing.Uid));
        }
        
        private void SetRecipe(Recipe recipe)
        {
            // Selections that arrive while crafting are dropped, so the previous recipe and its
            // icons stay shown.
            if (_isCrafting) return;
            
            
            var icons = new List<UICraftInfoPanel.Icon>();
            _selected = recipe;
            
            
            // Adds one icon per ingredient, with null for an empty Uid so slot positions stay
            // aligned. The array then ends with one tool slot, so it is always one longer than the
            // ingredient list.
            foreach (var ingredient in recipe.Ingredients)
            {
                if (string.IsNullOrEmpty(ingredient.Thing.Uid))
                {
                    icons.Add(null);
                }
                else
                {
                    icons.Add(new UICraftInfoPanel.Icon
                    {
                        Sprite = _db.Get(ingredient.Thing).Icon,
                        Name = _db.Get(ingredient.Thing).Uid.Uid,
                        Require = ingredient.Amount,
                        Total = _inventory.Count(ingredient.Thing)
                    });
                }
            }
            //add tool icon


            if (recipe.Tools.Length > 0)
            {
                // Only the first tool is shown; it requires one, and its total is the inventory
                // count.
                icons.Add(new UICraftInfoPanel.Icon
                {
                    Sprite = _db.Get(recipe.Tools[0]).Icon,
                    Name = _db.Get(recipe.Tools[0]).Uid.Uid,
                    Require = 1,
                    Total = _inventory.Count(recipe.Tools[0])
                });
                
            }
            else
            {
                // Null keeps the tool slot present when the recipe needs no tool.
                icons.Add(null);
            }


            // Name and description are looked up by the recipe Uid.
            _panel.SetInfo( _localization.Get(recipe.Uid, "Name"), _localization.Get(recipe.Uid, "Description"), recipe.Icon, icons.ToArray());
            RefreshButton();
        }

        /// <summary>
        /// Window openers injected into the manager; Backpack opens the BackpackManager window with
        /// a string argument.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<BackpackManager, string> Backpack;

            public Transitions(WindowsController window)
            {
                Backpack = window.Window<BackpackManager, string>();

            }
        }
    }
}
