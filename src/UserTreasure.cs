/*
 * Keeps the user's treasures in the order they were added and looks them up by id. Adding can also
 * report the new total to the current user player's treasure-collection passives.
 */
using System.Collections.Generic;

public class UserTreasure
{
    public List<Treasure> treasures = new List<Treasure>();

    /// <summary>
    /// With checkCollection, the treasure-collection passives are given the new treasure count.
    /// </summary>
    public void AddTreasure(Treasure treasure, bool checkCollection)
    {
        treasures.Add(treasure);

        if (checkCollection)
        {
            var passives = UserManager.Instance.userPlayer.userPassive.GetPassives(PassiveConditionType.kTreasureCollectionCount_Infinite_All);
            for (int i = 0; i < passives.Count; ++i)
                passives[i].AddConditionCount(treasures.Count);
        }
    }

    public bool ContainTreasureId(int id)
    {
        return treasures.Exists(x => x.id == id);
    }

    public List<int> GetUserTreasureIds()
    {
        return treasures.ConvertAll(x => x.id);
    }
}
