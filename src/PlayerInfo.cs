/*
 * A player's type with the infos of its creatures, starting empty.
 */
using System.Collections.Generic;

public class PlayerInfo
{
    public PlayerType type;
    public List<CreatureInfo> creatureInfos = new List<CreatureInfo>();
}
