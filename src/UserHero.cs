using System.Collections.Generic;
using DSClientData;

/// <summary>
/// The heroes the user owns, from the save. A user with none is given the current character as
/// the first hero, who leads every party.
/// </summary>
public class UserHero
{
    public List<Hero> heroes = new List<Hero>();

    public UserHero()
    {
        var list = ClientSaveData.LoadCharacterGrowthInfoList() ?? new CharacterGrowthInfoList();
        if (list.characterInfoList.Count == 0)
        {
            var info = new CharacterGrowthInfo();
            info.instanceId = ClientSaveData.GetNextHeroInstanceId();
            info.dataId = ClientSaveData.LoadCurrentCharacter(GameConstant.CharacterStartId);
            list.characterInfoList.Add(info);
            ClientSaveData.SaveCharacterGrowthInfoList(list);

            var party = ClientSaveData.LoadPlayerPartyData();
            foreach (var member in party.PartyMembers.Values)
            {
                member.creatureIds[0] = info.instanceId;
            }
            ClientSaveData.SavePlayerPartyData(party);
        }

        foreach (var info in list.characterInfoList)
        {
            heroes.Add(new Hero(info.instanceId, info.dataId, info.weaponLevel, info.armorLevel));
        }
    }

    public Hero FindHero(ulong instanceId)
    {
        return heroes.Find(x => x.instanceId == instanceId);
    }
}
