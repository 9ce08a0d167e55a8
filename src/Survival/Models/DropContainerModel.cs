/*
 * Serializable loot definition for a container. The opened part lists weighted item entries with
 * draw-count ranges for common and special items, and the closed part lists the ingredients for
 * breaking it. GetEntries splits the items by their Special flag, picks a random number of draws
 * in each range, and rolls each group by weight without replacement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Models {
    [Serializable]
    public class DropContainerModel {
        public string Uid;
        public bool IsAvailable;
        public string Name;
        public ContainerOpened OpenedContainer;
        public ContainerClosed ClosedContainer;

        [Serializable]
        public class ContainerOpened {
            public string Icon;
            /// <summary>
            /// With these defaults there is exactly one common draw.
            /// </summary>
            public int MinCommon = 1;
            public int MaxCommon = 1;
            public int MinSpecial;
            public int MaxSpecial;
            public List<ItemEntry> Items;

            public List<ItemEntry> GetEntries() {
                // SetEntries removes drawn items from the list it receives, so it works on these
                // copies and Items itself stays unchanged.
                var commonItems = new List<ItemEntry>();
                var specialItems = new List<ItemEntry>();

                foreach (var item in Items) {
                    if (item.Special)
                        specialItems.Add(item);
                    else
                        commonItems.Add(item);
                }
                // The int overload of Random.Range excludes its max, hence the +1. MinCommon 1 and
                // MaxCommon 3 give 1, 2 or 3 draws.
                float attempts = UnityEngine.Random.Range(MinCommon, MaxCommon + 1);
                var commonEntries = SetEntries(commonItems, (int)attempts);

                float specialAttempts = UnityEngine.Random.Range(MinSpecial, MaxSpecial + 1);
                var specialEntries = SetEntries(specialItems, (int)specialAttempts);

                var list = new List<ItemEntry>();
                list.AddRange(commonEntries);
                list.AddRange(specialEntries);

                return list;
            }

            private ItemEntry[] SetEntries(List<ItemEntry> items, int attempts) {
                float totalWeight = 0;
                int i = 0;
                // Sized to the requested attempts, then cut to the items picked, as the roll ends
                // early when the items run out and a Trash draw picks none.
                ItemEntry[] entry = new ItemEntry[attempts];

                for (int j = 0, c = items.Count; j < c; j++) {
                    totalWeight += items[j].Chance;
                }

                if (items.Count > 0) {
                    while (attempts > 0 && items.Count > 0) {
                        // totalWeight is summed once, before any removal. Each roll is matched
                        // against the running interval of every remaining item.
                        float randomWeight = UnityEngine.Random.Range(0, totalWeight);
                        float weightSum = 0;

                        for (int j = 0, c = items.Count; j < c; j++) {
                            // Intervals are half-open. With chances 2, 3 (Trash) and 5, the total
                            // is 10, and a roll of 4 lands in [2,5), the Trash entry.
                            if (randomWeight >= weightSum && randomWeight < weightSum + items[j].Chance) {
                                // Hitting Trash uses an attempt, picks nothing and removes nothing.
                                if (items[j].Uid == "Trash") {
                                    attempts--;
                                    break;
                                }
                                entry[i] = items[j];
                                items.RemoveAt(j);
                                attempts--;
                                i++;

                                break;
                            }

                            weightSum += items[j].Chance;
                        }
                    }
                }
                Array.Resize(ref entry, i);
                return entry;
            }
        }
        [Serializable]
        public class ContainerClosed {
            public string Uid;
            public bool IsAvailable;
            public List<Ingredient> Items;
            [Serializable]
            public class Ingredient {
                public string Name;
                public int Count;
            }
        }
    }
}
