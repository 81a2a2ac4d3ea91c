/*
 * Holds its own list with the given loot items, null entries included. Later changes to the passed
 * list do not reach it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LootBox
{
    public class LootContainer
    {
        public readonly List<LootItem> items = new List<LootItem>();

        public LootContainer(List<LootItem> items)
        {
            foreach (var item in items)
            {
                this.items.Add(item);
            }
        }
    }
}
