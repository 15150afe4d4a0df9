// Stand-in for the namespace SPAS: the buff and crystal store files import it without using a type from it.
namespace SPAS
{
    internal static class NamespaceAnchor
    {
    }
}
