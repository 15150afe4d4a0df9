namespace SPASUnity.Library
{
    /// <summary>
    /// The SDK's singleton base: the same one object kept across scenes as the game's.
    /// </summary>
    public abstract class TMonoSingleton<T> : PelbeLor.Library.TMonoSingleton<T> where T : TMonoSingleton<T>
    {
    }
}
