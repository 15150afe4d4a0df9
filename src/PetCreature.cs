using PelbeLor.Library;

/// <summary>
/// One of the user's pets in a dungeon, with the stats of its Pet.
/// </summary>
public class PetCreature : Creature
{
    public Pet Pet;

    public PetCreature(CreatureRenderer renderer, CreatureInfo info) : base(renderer, info)
    {
        Pet = TMonoSingleton<UserManager>.Instance.userPet.FindPet(info.instanceId);
        Stat.InitializeStats(new BigInteger((long)Pet.TotalAttack), new BigInteger((long)Pet.TotalHP), Pet.data.gradeData[Pet.grade].attack_delay);
    }
}
