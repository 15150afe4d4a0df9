/// <summary>
/// What a passive acts on. ToTarget applies the passive's option and EndPassive takes it back.
/// </summary>
public interface IPassiveTarget
{
    bool ToTarget(Passive passive);
    bool EndPassive(Passive passive);
    bool IsApplied(Passive passive);
}
