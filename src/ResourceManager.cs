using PelbeLor.Library;

/// <summary>
/// Each scene's start point for its resources. They are read straight from Resources here and
/// nothing is cached, so Initialize has nothing to let go.
/// </summary>
public class ResourceManager : TMonoSingleton<ResourceManager>
{
    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }
}
