using System;
using Construct.Model.Description;
using Containers.Models;

namespace Survival.Models
{
    /// <summary>
    /// One built station: its input and output storages, its flags (Data: "Cell{i}" for cells
    /// opened by a video, "Dublons" for the tree's coins) and what it makes. A fabric turns input
    /// into output by its recipe, a collector makes its recipe's result out of nothing; one batch
    /// per recipe Time seconds, counted by Refresh from the last time it ran.
    /// </summary>
    public class StationInstance
    {
        public enum StoragesStateEnum
        {
            Empty,
            FilledIn,
            FilledOut
        }

        public string Uid;
        public string Name;
        public Storage StorageInput;
        public Storage StorageOutput;
        public Entry[] Data = new Entry[0];
        public Recipe[] Recipes = new Recipe[0];
        public Production Manufacture = new Production();

        /// <summary>
        /// FilledOut for a non-empty output, FilledIn for a non-empty input, else Empty.
        /// </summary>
        public StoragesStateEnum IsEmptyStorages(Storage storage)
        {
            if (storage == null || Array.TrueForAll(storage.Cells, x => x.IsEmpty()))
            {
                return StoragesStateEnum.Empty;
            }

            return storage == StorageOutput ? StoragesStateEnum.FilledOut : StoragesStateEnum.FilledIn;
        }

        /// <summary>
        /// Runs the batches due by seconds (a clock in whole seconds). A batch that lacks input or
        /// room waits, and the clock restarts when it can run again.
        /// </summary>
        public void Refresh(long seconds)
        {
            var recipe = Manufacture.Recipe;
            if (recipe == null || recipe.Time <= 0 || StorageOutput == null)
            {
                return;
            }

            if (Manufacture.Time == 0)
            {
                Manufacture.Time = seconds;
            }

            while (seconds - Manufacture.Time >= recipe.Time)
            {
                if (!CanMake(recipe))
                {
                    Manufacture.Time = seconds;
                    return;
                }

                Make(recipe);
                Manufacture.Time += recipe.Time;
            }
        }

        private bool CanMake(Recipe recipe)
        {
            foreach (var ingredient in recipe.Consume)
            {
                if (string.IsNullOrEmpty(ingredient.Thing.Uid)) continue;
                if (Count(StorageInput, ingredient.Thing.Uid) < ingredient.Amount) return false;
            }

            var item = recipe.Result.Item;
            foreach (var cell in StorageOutput.Cells)
            {
                if (cell.IsEmpty()) return true;
                if (cell.Thing == item && cell.Quantity + recipe.Result.Amount <= item.StackSize) return true;
            }

            return false;
        }

        private void Make(Recipe recipe)
        {
            foreach (var ingredient in recipe.Consume)
            {
                if (string.IsNullOrEmpty(ingredient.Thing.Uid)) continue;
                var left = ingredient.Amount;
                foreach (var cell in StorageInput.Cells)
                {
                    if (left == 0) break;
                    if (cell.IsEmpty() || cell.Thing.Uid.Uid != ingredient.Thing.Uid) continue;
                    var take = Math.Min(left, cell.Quantity);
                    cell.Remove(take);
                    left -= take;
                }
            }

            var item = recipe.Result.Item;
            foreach (var cell in StorageOutput.Cells)
            {
                if (cell.Thing == item && cell.Quantity + recipe.Result.Amount <= item.StackSize)
                {
                    cell.Add(recipe.Result.Amount);
                    return;
                }
            }

            foreach (var cell in StorageOutput.Cells)
            {
                if (cell.IsEmpty())
                {
                    cell.Put(item, recipe.Result.Amount);
                    return;
                }
            }
        }

        private static int Count(Storage storage, string uid)
        {
            var count = 0;
            foreach (var cell in storage.Cells)
            {
                if (!cell.IsEmpty() && cell.Thing.Uid.Uid == uid) count += cell.Quantity;
            }

            return count;
        }

        [Serializable]
        public class Entry
        {
            public string Key;
            public float Value;
        }

        [Serializable]
        public class Production
        {
            [NonSerialized] public Recipe Recipe;
            /// <summary>
            /// Clock second at which the running batch started; 0 before the first Refresh.
            /// </summary>
            public long Time;
        }
    }
}
