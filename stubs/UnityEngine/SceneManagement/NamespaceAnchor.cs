// Stand-in for the engine's UnityEngine.SceneManagement namespace: the game imports it without using a type from it.
namespace UnityEngine.SceneManagement
{
    internal static class NamespaceAnchor
    {
    }
}
