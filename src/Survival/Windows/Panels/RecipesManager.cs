/*
 * Drives the crafting window's recipe list for recipes that are not station recipes. Listen hands
 * the panel their uids and localized names. A click or a focus request marks the entry and fires
 * RecipeSelect with that recipe. A focus request that arrives before Listen is kept in _focus and
 * replayed once the list listens.
 */
using System.Linq;
using Acme.Localization.Controllers;
using Construct.Model.Description;
using Survival.Interfaces;
using Survival.Signals;
using Survival.Widgets;
using Things.Models;
using UnityEngine;

namespace Survival.Windows.Panels
{
    /// <summary>
    /// The crafting window's recipe list: a click selects a recipe (RecipeSelect), FocusOnRecipie
    /// selects one by uid, also before the window listens.
    /// </summary>
    public class RecipesManager : ICrafting
    {
        private readonly UIRecipesPanel _view;
        private readonly RecipeSelect _onSelect;
        private readonly LocalizationManager _localization;
        private readonly Recipe[] _recipes;

        private bool _listening;
        private string _focus;

        public RecipesManager(UIRecipesPanel view, Recipes recipes, Items items, RecipeSelect onSelect, LocalizationManager localization)
        {
            _view = view;
            _onSelect = onSelect;
            _localization = localization;
            // The panel and OnClick both index into this filtered array, so a position in the list
            // is a position here.
            _recipes = recipes.All(items).Where(x => !x.Station).ToArray();
        }

        public string Uid => "Recipes";

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _view.Listen(
                _recipes.Select(x => x.Uid).ToArray(),
                _recipes.Select(x => _localization.Get(x.Uid, "Name")).ToArray(),
                OnClick);
            // _listening has to be true before the replay below, or FocusOnRecipie would only
            // store the uid again.
            _listening = true;

            if (_focus != null)
            {
                FocusOnRecipie(_focus);
            }
        }

        public void Unlisten()
        {
            _listening = false;
            _view.Unlisten();
        }

        public void FocusOnRecipie(string uid)
        {
            if (!_listening)
            {
                _focus = uid;
                return;
            }

            _focus = null;
            // An unknown uid gives -1 and selects nothing; the pending focus has already been
            // cleared either way.
            var index = System.Array.FindIndex(_recipes, x => x.Uid == uid);
            if (index >= 0)
            {
                OnClick(index);
            }
        }

        private void OnClick(int index)
        {
            _view.Select(index);
            _onSelect.Fire(_recipes[index]);
        }
    }
}
