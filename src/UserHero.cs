using System.Collections.Generic;

public class UserHero
{
    public List<Hero> heroes = new List<Hero>();

    public Hero FindHero(ulong instanceId)
    {
        return heroes.Find(x => x.instanceId == instanceId);
    }
}
