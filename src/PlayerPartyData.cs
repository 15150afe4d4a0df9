using System;
using System.Collections.Generic;

/// <summary>
/// The party of each dungeon: slot 0 is the hero and slots 1 to 4 are pets, by instance id, with
/// 0 for an empty slot.
/// </summary>
[Serializable]
public class PlayerPartyData
{
    [Serializable]
    public class PartyMember
    {
        public List<ulong> creatureIds = new List<ulong>() { 0, 0, 0, 0, 0 };
    }

    public Dictionary<DungeonType, PartyMember> PartyMembers = new Dictionary<DungeonType, PartyMember>();

    public PlayerPartyData()
    {
        foreach (DungeonType type in Enum.GetValues(typeof(DungeonType)))
        {
            if (type != DungeonType.kNone && type != DungeonType.kSize)
                PartyMembers.Add(type, new PartyMember());
        }
    }
}
