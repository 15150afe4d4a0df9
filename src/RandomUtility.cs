using System.Collections.Generic;
using PelbeLor.Library;

public static class RandomUtility
{
    /// <summary>
    /// Picks one entry by weight: Item1 is the weight and Item2 the entry, so an entry with
    /// weight 30 among a total of 100 comes out three times in ten.
    /// </summary>
    public static T GenerateProbResult<T>(List<Tuple<int, T>> probList)
    {
        int total = 0;
        for (int i = 0; i < probList.Count; ++i)
            total += probList[i].Item1;

        int roll = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < probList.Count; ++i)
        {
            roll -= probList[i].Item1;
            if (roll < 0)
                return probList[i].Item2;
        }
        return probList[probList.Count - 1].Item2;
    }

    /// <summary>
    /// Picks count different ids by weight: here Item1 is the id and Item2 its weight. With fewer
    /// ids than count, every id is given.
    /// </summary>
    public static List<int> GenerateProbResult(List<Tuple<int, int>> probList, int count)
    {
        var candidates = new List<Tuple<int, int>>();
        foreach (var item in probList)
            candidates.Add(new Tuple<int, int>(item.Item2, item.Item1));

        var result = new List<int>();
        while (result.Count < count && candidates.Count > 0)
        {
            int id = GenerateProbResult(candidates);
            result.Add(id);
            candidates.RemoveAll(x => x.Item2 == id);
        }
        return result;
    }
}
