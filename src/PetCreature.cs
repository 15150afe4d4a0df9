using PelbeLor.Library;

/// <summary>
/// One of the user's pets in a dungeon, with the stats of its Pet. It revives once the pet's
/// revive time has passed.
/// </summary>
public class PetCreature : Creature
{
    public Pet Pet;

    public PetCreature(CreatureRenderer renderer, CreatureInfo info)
        : this(renderer, info, TMonoSingleton<UserManager>.Instance.userPet.FindPet(info.instanceId))
    {
    }

    protected PetCreature(CreatureRenderer renderer, CreatureInfo info, Pet pet) : base(renderer, info)
    {
        Pet = pet;
        var gradeData = Pet.data.gradeData[Pet.grade];
        Stat.InitializeStats(new BigInteger((long)Pet.TotalAttack), new BigInteger((long)Pet.TotalHP), gradeData.attack_delay);
        Stat.SetInitializeStat(CreatureStatType.AttackRange, gradeData.attack_range);
        Stat.SetInitializeStat(CreatureStatType.MoveSpeed, gradeData.move_speed);
        CommonLogic.SetDefaultSymbolStat(Stat, Pet.data.symbol);
    }

    public override int GetSymbol()
    {
        return Pet.data.symbol;
    }

    public override bool CanRevive()
    {
        return Pet.CanRevive();
    }
}
