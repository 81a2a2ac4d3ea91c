/*
 * Applies loot, either a whole container item by item through the single-item overload or one item
 * on its own. The item's type picks the effect, and an item whose type is not listed changes
 * nothing.
 */
using UnityEngine;

namespace LootBox
{
    /// <summary>
    /// Gives the player a rolled item: skin points, ability points or experience. A null item is an
    /// empty slot.
    /// </summary>
    public class LootApplier : MonoBehaviour
    {
        public void ApplyLoot(LootContainer container)
        {
            foreach (var item in container.items)
            {
                ApplyLoot(item);
            }
        }

        public void ApplyLoot(LootItem item)
        {
            // A null slot is skipped, so a container can hold empty slots.
            if (item == null)
            {
                return;
            }
            switch (item.type)
            {
                case LootType.skinPoint:
                    // A skin-point item with no skin, as when every skin is already available,
                    // gives nothing.
                    var skinPoint = item as LootSkinPoint;
                    if (skinPoint != null && skinPoint.skin != null)
                    {
                        skinPoint.skin.AddPoints(item.amount);
                    }
                    break;
                case LootType.upgradePoint:
                    GameData.Instance.AbilityPoints += item.amount;
                    break;
                case LootType.exp:
                    GameData.Instance.PlayerCurrentXP += item.amount;
                    break;
            }
        }
    }
}
