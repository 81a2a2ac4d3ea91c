/*
 * Fixed numeric keys for skinned objects; none is the zero value.
 */
namespace Skins
{
    public enum SkinnedObjectKey
    {
        none = 0,
        bigzilla = 1,
        child = 2
    }
}
