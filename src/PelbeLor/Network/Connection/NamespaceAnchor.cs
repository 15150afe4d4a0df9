namespace PelbeLor.Network.Connection
{
    /// <summary>
    /// Passive imports this namespace without using a type from it; this keeps the import valid.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
