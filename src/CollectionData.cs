/*
 * Reads one collection row: up to four pet ids, a passive id and a reward type and cost.
 */
using System.Collections.Generic;

[System.Serializable]
public class CollectionData
{
    public List<int> pet_ids;
    public int passive_id;
    public int reward_type;
    public double reward_cost;

    public static CollectionData LoadFromPlist(PList plist)
    {
        CollectionData data = new CollectionData();

        data.pet_ids = new List<int>();

        for (int i = 1; i <= 4; ++i)
        {
            int pet_id = (int)plist[string.Format("pet_id_{0}", i)];
            // Zero marks an empty slot: pet ids 101, 102, 0, 0 give the list [101, 102].
            if (pet_id != 0)
            {
                data.pet_ids.Add(pet_id);
            }
        }

        data.passive_id = (int)plist["passive_id"];
        data.reward_type = (int)plist["reward_type"];
        data.reward_cost = (double)plist["reward_cost"];

        return data;
    }
}
