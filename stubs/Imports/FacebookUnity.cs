// Stand-in for the outside namespace Facebook.Unity: the buff and crystal store files import it without using a type from it.
namespace Facebook.Unity
{
    internal static class NamespaceAnchor
    {
    }
}
