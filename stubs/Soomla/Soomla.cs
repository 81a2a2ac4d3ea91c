// Stand-in for the Soomla store and profile plugins: only their namespaces, which the game imports but does not use.
namespace Soomla.Store
{
    internal static class StoreNamespace
    {
    }
}

namespace Soomla.Profile
{
    internal static class ProfileNamespace
    {
    }
}
