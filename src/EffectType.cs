/// <summary>
/// Members above UI_EFFECT (10000) are on-screen effects parented under UIEffectParent.
/// UI_EFFECT and PASSIVE_EFFECT are section markers and get no pool.
/// </summary>
public enum EffectType
{
    ef_resurrection = 0,
    PASSIVE_EFFECT = 1,
    attack_up = 2,
    UI_EFFECT = 10000,
    LvUp_effect = 10001,
}
