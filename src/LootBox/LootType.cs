/*
 * Loot kinds that LootApplier handles, with fixed values 0 to 2.
 */
namespace LootBox
{
    public enum LootType
    {
        skinPoint = 0,
        upgradePoint = 1,
        exp = 2
    }
}
