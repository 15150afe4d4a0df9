// Stand-in for the outside namespace SeltaRia: CreatureRenderer imports it without using a type from it.
namespace SeltaRia
{
    internal static class NamespaceAnchor
    {
    }
}
