/*
 * Builds the party in the save, loads the game scene, starts the normal dungeon, then steps frames
 * until a state, hit or hp change is seen, checking positions, gold, stage level and timings
 * against attack delays, clip lengths and revive times. Hero, Pet and Monsters read the live
 * objects on every access, so after a stage change Monsters gives the new group. Timings are
 * allowed from 0.01 s under the expected value to one or three frame steps over it, since the
 * frame that sees a change can come up to a step late.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSClientData;
using DSCommon;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The normal dungeon of the game scene, run frame by frame: each test starts from an empty save
/// whose party is hero 1 and one pet, loads the game scene and plays the dungeon from its first
/// stage.
/// </summary>
public class BattleTests : IDisposable
{
    readonly UserManager m_user;
    readonly Dungeon m_dungeon;

    public BattleTests()
    {
        Frames.FreshDataFolder();
        TMonoSingleton<LogicDataManager>.Instance.ResetDataStorage();
        m_user = UserManager.Instance;

        var hero = new Hero(100, 1, 0, 0);
        m_user.userHero.heroes.Add(hero);
        var pet = new Pet(new PetGrowthInfo { instanceId = ClientSaveData.GetNextPetInstanceId(), dataId = 1, grade = 1, petLevel = 1 });
        m_user.userPet.AddPet(pet);
        // Five party slots: the hero, the pet, then three zeros; Pet below reads the creature at
        // index 1, the pet's slot here.
        m_user.playerPartyData.PartyMembers[DungeonType.kNormal].creatureIds = new List<ulong> { hero.instanceId, pet.instanceId, 0, 0, 0 };
        ClientSaveData.SavePlayerPartyData(m_user.playerPartyData);

        m_dungeon = DungeonManager.Instance.GetNormalDungeon();
        SceneManager.Instance.ChangeScene(SceneType.kGame);
        // The dungeon starts only after the scene has finished loading.
        Frames.Until(() => !SceneManager.Instance.IsLoading);
        DungeonManager.Instance.StartNormalDungeon();
    }

    public void Dispose()
    {
        m_dungeon.ChangeState(DungeonState.kStop);
        UnityEngine.Object.DestroyImmediate(m_user.gameObject);
    }

    Character Hero
    {
        get { return m_user.userPlayer.GetCharacter(); }
    }

    PetCreature Pet
    {
        get { return (PetCreature)m_user.userPlayer.GetCreatureGroup().GetCreatures()[1]; }
    }

    List<Creature> Monsters
    {
        get { return m_dungeon.GetEnemy().GetCreatureGroup().GetCreatures(); }
    }

    /// <summary>
    /// The monster stops running and stands at (x, y), with hp enough to last the test.
    /// </summary>
    void standMonster(int index, float x, float y)
    {
        // Keeps the monster's attack and attack delay but sets its hp to 100000, zeroes its move
        // speed and places it at (x, y) in the run state.
        Monsters[index].Stat.InitializeStats(Monsters[index].Stat.GetStat(CreatureStatType.Attack), 100000, Monsters[index].Stat.GetStat(CreatureStatType.AttackDelay));
        Monsters[index].Stat.SetInitializeStat(CreatureStatType.MoveSpeed, 0);
        Monsters[index].ChangeState(CreatureState.kRun, true);
        Monsters[index].GetRenderer().SetPosition(new Vector3(x, y, 0));
    }

    static List<string> shownTexts()
    {
        var ui = (UIGame)UIManager.Instance.GetUI(UIType.kGame);
        // Damage and heal numbers are the texts of game UI children named DamageText, colour
        // markup included.
        return ui.GetComponentsInChildren<Text>().Where(x => x.gameObject.name == "DamageText").Select(x => x.text).ToList();
    }

    [Fact]
    public void PartyAndMonstersEnterFightPayGoldAndTheFallenHeroGetsUp()
    {
        Assert.Equal(new Vector3(-1, 0, 0), Hero.GetRenderer().GetPosition());
        Assert.Equal(new Vector3(-2, 0.6f, 0), Pet.GetRenderer().GetPosition());
        Assert.All(m_user.userPlayer.GetCreatureGroup().GetCreatures(), x => Assert.Equal(CreatureState.kBattleIdle, x.GetState()));
        Assert.Equal(new[] { 1f, 2f, 2f }, Monsters.Select(x => x.GetRenderer().GetPosition().x));
        Assert.All(Monsters, x => Assert.Equal(CreatureState.kRun, x.GetState()));

        Frames.Until(() => Hero.GetState() == CreatureState.kAttack && Pet.GetState() == CreatureState.kAttack);
        Assert.True(Monsters[0].GetRenderer().GetPosition().x < 1f);
        Assert.True(Pet.GetRenderer().GetPosition().x > -2f);

        // The first group is kept because Monsters returns the next stage's group once the stage
        // changes.
        var firstGroup = Monsters;
        Frames.Until(() => firstGroup[0].m_isDisposed);
        Assert.Equal(new BigInteger(10), m_user.Gold);

        Frames.Until(() => m_dungeon.Level == 2);
        // 10 gold after the first kill and 30 once stage 2 begins, so the first stage pays 30 in
        // all; the save now holds level 2 and the last clear is 1.
        Assert.Equal(new BigInteger(30), m_user.Gold);
        Assert.Equal(2, ClientSaveData.LoadCurrentNormalDungeonLevel());
        Assert.Equal(1, m_user.LastClearNormalDungeonLevel);
        Assert.All(Monsters, x => Assert.Equal(CreatureState.kRun, x.GetState()));

        Hero.DecreaseHp(Hero.Stat.CurrentHp);
        float diedAt = Time.time;
        Assert.Equal(CreatureState.kDie, Hero.GetState());

        Frames.Until(() => Hero.GetState() != CreatureState.kDie);

        // The hero must stand up after CharacterReviveTime, attacking at full hp, with the 100
        // heal shown in its colour markup.
        Assert.InRange(Time.time - diedAt, GameConstant.CharacterReviveTime - 0.01f, GameConstant.CharacterReviveTime + Frames.Step * 3);
        Assert.Equal(CreatureState.kAttack, Hero.GetState());
        Assert.Equal(Hero.Stat.MaxHp, Hero.Stat.CurrentHp);
        Assert.Contains("<color=#27FF44FF>100</color>", shownTexts());
    }

    [Fact]
    public void HeroHitsTheNearestMonsterInRangeOncePerAttackDelay()
    {
        // Critical chance 0 keeps hits plain, so only hit times and targets are checked.
        Hero.Stat.SetInitializeStat(CreatureStatType.CriticalChance, 0);
        standMonster(0, 0.6f, 0);
        standMonster(1, 0.3f, 0.3f);
        standMonster(2, 3f, 0);
        var hits = new List<float>();
        var hitMonsters = new List<int>();
        for (int i = 0; i < 3; ++i)
        {
            int index = i;
            Monsters[i].GetDamaged += x => hitMonsters.Add(index);
        }
        Hero.Attacked += x => hits.Add(Time.time);

        Frames.Until(() => hits.Count == 3);

        // Monster 1 is in range (1.33), monster 0 (1.60) and monster 2 are beyond the 1.5 of
        // the hero, and the pet goes for monster 1 too.
        Assert.Equal(new[] { 1 }, hitMonsters.Distinct());
        Assert.InRange(hits[1] - hits[0], 1f - 0.01f, 1f + Frames.Step);
        Assert.InRange(hits[2] - hits[1], 1f - 0.01f, 1f + Frames.Step);

        // The AttackSpeed buff of 1.0 halves the gap between hits from 1 s to 0.5 s, checked on
        // the fourth and fifth hits.
        Hero.Stat.AddBuff(CreatureStatType.AttackSpeed, 1.0);
        Frames.Until(() => hits.Count == 5);
        Assert.InRange(hits[4] - hits[3], 0.5f - 0.01f, 0.5f + Frames.Step);
    }

    [Fact]
    public void CriticalHitDealsCriticalDamageWithItsClipAndText()
    {
        // With critical chance 10000 the first hit must be critical, as the damage and clip
        // asserted below require.
        Hero.Stat.SetInitializeStat(CreatureStatType.CriticalChance, 10000);
        standMonster(0, 0.4f, 0);
        var monster = Monsters[0];

        Frames.Until(() => monster.Stat.CurrentHp < monster.Stat.MaxHp);

        // Attack 10 at a critical damage of 150%.
        Assert.Equal(new BigInteger(15), monster.Stat.MaxHp - monster.Stat.CurrentHp);
        // The hero's Animator must be in the critical attack clip when the damage lands.
        Assert.Equal("kCriticalAttack", Hero.GetRenderer().GetPrefabObject().GetComponent<Animator>().currentState);
        Frames.Until(() => shownTexts().Contains("15"));
    }

    [Fact]
    public void PiercingPetHitsEveryMonsterWithinTwiceItsRange()
    {
        var piercer = new Pet(new PetGrowthInfo { instanceId = ClientSaveData.GetNextPetInstanceId(), dataId = 3, grade = 1, petLevel = 1 });
        m_user.userPet.AddPet(piercer);
        // The piercer replaces the pet in slot 1, and the dungeon is started again so the new
        // party takes the field.
        m_user.playerPartyData.PartyMembers[DungeonType.kNormal].creatureIds[1] = piercer.instanceId;
        ClientSaveData.SavePlayerPartyData(m_user.playerPartyData);
        DungeonManager.Instance.StartNormalDungeon();
        // From the pet at (-2, 0.6), in range 1.5: 1.4, 2.9 and 3.5 away.
        standMonster(0, -0.6f, 0.6f);
        standMonster(1, 0.9f, 0.6f);
        standMonster(2, 1.5f, 0.6f);
        int petHits = 0;
        Pet.Attacked += x => petHits += 1;

        Frames.Until(() => petHits > 0);

        // Twice the range is 3.0, so one attack hits monsters 0 (1.4) and 1 (2.9), raising
        // Attacked twice, while monster 2 (3.5) keeps full hp; monster 1's hp drop is only
        // awaited, not required in the same frame.
        Assert.Equal(2, petHits);
        Assert.Equal(Monsters[2].Stat.MaxHp, Monsters[2].Stat.CurrentHp);
        Frames.Until(() => Monsters[1].Stat.CurrentHp < Monsters[1].Stat.MaxHp);
    }

    [Fact]
    public void ActiveSkillButtonCastsTheSkillThatHitsEveryMonsterAndTheHeroAttacksAgainAfterTheClip()
    {
        // PlayerLoop.Call runs the named handler with the argument "0" and answers with a call
        // confirmation.
        Assert.Equal("called UIGame.OnClickHeroActiveSkillButton", PlayerLoop.Call("UIGame.OnClickHeroActiveSkillButton", new[] { "0" }));
        float castAt = Time.time;

        Assert.Equal(CreatureState.kSkill, Hero.GetState());
        // Attack 10 at the skill's 300, over its two hits.
        Frames.Until(() => shownTexts().Contains("1.5A"));
        Frames.Until(() => Monsters.All(x => x.IsDie()));
        // The skill state must last the skill's 1.2 s clip, after which the hero attacks again.
        Frames.Until(() => Hero.GetState() != CreatureState.kSkill);
        Assert.InRange(Time.time - castAt, 1.2f - 0.01f, 1.2f + Frames.Step * 3);
        Assert.Equal(CreatureState.kAttack, Hero.GetState());
    }

    [Fact]
    public void FallenPetWaitsForItsReviveTime()
    {
        Pet.DecreaseHp(Pet.Stat.CurrentHp);

        Assert.Equal(CreatureState.kDie, Pet.GetState());
        // The pet's revive time is about 60 s ahead on the client clock, so a 1 s wait leaves it
        // down; after ResetReviveTime it rises, attacking at full hp.
        Assert.InRange((Pet.Pet.reviveTime - ClientTimeManager.Instance.UtcTime).TotalSeconds, 58, 60);
        Frames.For(1f);
        Assert.Equal(CreatureState.kDie, Pet.GetState());

        Pet.Pet.ResetReviveTime();
        Frames.Until(() => Pet.GetState() != CreatureState.kDie);

        Assert.Equal(CreatureState.kAttack, Pet.GetState());
        Assert.Equal(Pet.Stat.MaxHp, Pet.Stat.CurrentHp);
    }

    [Fact]
    public void DeadMonsterLeavesAfterItsDieClipAndItsRendererServesTheNextStage()
    {
        // Renderers are kept to check that stage 2's monsters reuse the same ones, reactivated.
        var renderers = Monsters.Select(x => x.GetRenderer()).ToList();
        var monster = Monsters[0];

        monster.DecreaseHp(monster.Stat.CurrentHp);
        float diedAt = Time.time;
        Frames.Until(() => monster.m_isDisposed);

        // The dead monster leaves after its 0.8 s die clip with its root object deactivated.
        Assert.InRange(Time.time - diedAt, 0.8f - 0.01f, 0.8f + Frames.Step * 3);
        Assert.False(monster.GetRenderer().GetRootObject().activeSelf);

        Monsters[1].DecreaseHp(Monsters[1].Stat.CurrentHp);
        Monsters[2].DecreaseHp(Monsters[2].Stat.CurrentHp);
        Frames.Until(() => m_dungeon.Level == 2);

        Assert.Equal(renderers, Monsters.Select(x => x.GetRenderer()));
        Assert.All(renderers, x => Assert.True(x.GetRootObject().activeSelf));
    }
}

