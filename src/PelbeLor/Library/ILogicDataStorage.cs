namespace PelbeLor.Library
{
    /// <summary>
    /// A logic-data table loaded from a property list.
    /// </summary>
    public interface ILogicDataStorage
    {
        void Load(string path);
    }
}
