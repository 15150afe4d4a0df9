using PelbeLor.Library;

/// <summary>
/// Orders the sprites drawn in the dungeon. Nothing is drawn here, so it has nothing to order.
/// </summary>
public class SpriteSortingManager : TMonoSingleton<SpriteSortingManager>
{
    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }
}
