namespace SPAS
{
    /// <summary>
    /// The buff and crystal store files import the backend SDK's root namespace without using a
    /// type from it; this keeps the import valid.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
