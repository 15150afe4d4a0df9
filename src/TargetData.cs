/// <summary>
/// An opponent an attack processor keeps in view: its distance when last measured and whether it
/// has died.
/// </summary>
public struct TargetData
{
    public Creature target;
    public float distance;
    public bool isDie;
}
