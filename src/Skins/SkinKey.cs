/*
 * Skin identifiers with fixed numeric values; none is the zero value.
 */
namespace Skins
{
    public enum SkinKey
    {
        none = 0,
        basic = 1,
        lava = 2,
        ice = 3
    }
}
