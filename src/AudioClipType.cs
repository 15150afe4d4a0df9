/// <summary>
/// Clips are loaded by member name for every value below kSceneEnd. Characters' clips are found
/// by offset (hero id - CharacterStartId) and pets' by offset (symbol - 1), so each of those four
/// families keeps four consecutive values; the unnamed ones load as "Sounds/(number)".
/// </summary>
public enum AudioClipType
{
    bt_activeSkill = 0,
    bt_navigation = 1,
    feverSet = 2,
    fx_active_shieldBreak = 3,
    fx_ch_attack_kalin = 4,
    fx_ch_attack_critical_kalin = 8,
    character01_skill01 = 12,
    fx_monster_watowang = 16,
    kSceneEnd = 20,
}
