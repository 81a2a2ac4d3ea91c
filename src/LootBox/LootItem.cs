/*
 * Rolls one loot item from a scheme, copying its type and sprite and picking a random amount.
 */
using UnityEngine;

namespace LootBox
{
    public class LootItem
    {
        public readonly LootType type;
        public readonly int amount;
        public readonly Sprite sprite;

        public LootItem(LootItemScheme scheme)
        {
            type = scheme.Type;
            sprite = scheme.Sprite;
            // Integer Range excludes the max: min 1 and max 4 yield 1, 2 or 3, and equal bounds
            // yield that value.
            amount = UnityEngine.Random.Range(scheme.MinAmount, scheme.MaxAmount);
        }
    }
}
