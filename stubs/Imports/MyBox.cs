// Stand-in for the outside namespace MyBox: the crystal store files import it without using a type from it.
namespace MyBox
{
    internal static class NamespaceAnchor
    {
    }
}
