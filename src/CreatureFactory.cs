/*
 * Builds creatures by type: a static table maps each CreatureType to a builder, and CreateCreature
 * looks up info.type and calls it. Each builder creates a renderer and wraps it in the matching
 * Creature subclass. It then resolves the renderer's hit and UI anchors and registers state
 * processors on the creature's state controller. The registered set decides which states a
 * creature can enter: only characters get kSkill, monsters have no kDie or kBattleIdle, and
 * objects have only kIdle and kDying.
 */
using System;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

public class CreatureFactory
{
    /// <summary>
    /// A CreatureType missing from this table makes CreateCreature's indexer throw
    /// KeyNotFoundException; monster-attack enemies are not in it.
    /// </summary>
    private static Dictionary<CreatureType, System.Func<CreatureInfo, Creature>> m_createFunc = new Dictionary<CreatureType, System.Func<CreatureInfo, Creature>>()
    {
        { CreatureType.kCharacter, createCharacter },
        { CreatureType.kPet, createPet },
        { CreatureType.kNormalMonster, generateNormalMonster },
        { CreatureType.kObject, generateObjectCreature },
        { CreatureType.kPetWar, generatePetWarCreature },
    };

    public static Creature CreateCreature(CreatureInfo info)
    {
        return m_createFunc[info.type](info);
    }

	private static Creature createCharacter(CreatureInfo info)
    {
        var renderer = new CharacterRenderer(info.id);
        var ret = new Character(renderer, info);
        // Anchors fall back to the renderer's own transform when the prefab lacks the named
        // children.
        ret.GetRenderer().SetDummyObjects();

        TStateController<CreatureState> stateController = ret.GetStateController();
        stateController.AddState(CreatureState.kIdle, new CreatureIdleProcessor(ret));
        // CharacterAttackProcessor reads AttackDelay, AttackRange and AttackSpeed in its
        // constructor, so the stats set at this point fix delay and range for the creature's
        // lifetime; only AttackSpeed is re-read later.
        stateController.AddState(CreatureState.kAttack, new CharacterAttackProcessor(ret));
        stateController.AddState(CreatureState.kSkill, new CharacterSkillProcessor(ret));
        // Characters use different processors for kIdleRun and kRun; pets and monsters register
        // separate instances of the same class for both.
        stateController.AddState(CreatureState.kIdleRun, new UserCharacterRunProcessor(ret));
        stateController.AddState(CreatureState.kRun, new UserCreatureRunProcessor(ret));
        stateController.AddState(CreatureState.kDying, new CharacterDyingProcessor(ret));
        stateController.AddState(CreatureState.kDie, new CharacterDieProcessor(ret));
        stateController.AddState(CreatureState.kBattleIdle, new UserCreatureBattleIdleProcessor(ret));

        return ret;
    }

    private static Creature createPet(CreatureInfo info)
    {
        var renderer = new PetRenderer(info.id);
        var ret = new PetCreature(renderer, info);
        ret.GetRenderer().SetDummyObjects();

        TStateController<CreatureState> stateController = ret.GetStateController();
        stateController.AddState(CreatureState.kIdle, new CreatureIdleProcessor(ret));
        stateController.AddState(CreatureState.kAttack, new PetAttackProcessor(ret));
        stateController.AddState(CreatureState.kIdleRun, new UserCreatureRunProcessor(ret));
        stateController.AddState(CreatureState.kRun, new UserCreatureRunProcessor(ret));
        // Pets reuse the character dying and die processors and so get the same revive handling.
        stateController.AddState(CreatureState.kDying, new CharacterDyingProcessor(ret));
        stateController.AddState(CreatureState.kDie, new CharacterDieProcessor(ret));
        stateController.AddState(CreatureState.kBattleIdle, new UserCreatureBattleIdleProcessor(ret));

        return ret;
    }

	private static Creature generateNormalMonster(CreatureInfo info)
	{
		// Monster renderers come from the MonsterGroupManager pool instead of being created here.
		var renderer = TMonoSingleton<MonsterGroupManager>.Instance.GetFreeMonsterRenderer(info.id);
	    var ret = new NormalMonsterCreature(renderer, info);
	    ret.GetRenderer().SetDummyObjects();

	    TStateController<CreatureState> stateController = ret.GetStateController();
	    stateController.AddState(CreatureState.kIdle, new CreatureIdleProcessor(ret));
	    stateController.AddState(CreatureState.kAttack, new NormalMonsterAttackProcessor(ret));
	    stateController.AddState(CreatureState.kIdleRun, new EnemyCreatureRunProcessor(ret));
	    stateController.AddState(CreatureState.kRun, new EnemyCreatureRunProcessor(ret));
	    // Monsters map kDying straight to CreatureDieProcessor.
	    stateController.AddState(CreatureState.kDying, new CreatureDieProcessor(ret));

	    return ret;
	}

	/// <summary>
	/// Public and outside the table because the caller supplies the renderer; it registers the same
	/// processors as a normal monster.
	/// </summary>
	public static Creature GenerateMonsterAttackMonster(CreatureInfo info, NormalMonsterRenderer renderer)
	{
		var ret = new MonsterAttackEnemyCreature(renderer, info);
	    ret.GetRenderer().SetDummyObjects();

	    TStateController<CreatureState> stateController = ret.GetStateController();
	    stateController.AddState(CreatureState.kIdle, new CreatureIdleProcessor(ret));
	    stateController.AddState(CreatureState.kAttack, new NormalMonsterAttackProcessor(ret));
	    stateController.AddState(CreatureState.kIdleRun, new EnemyCreatureRunProcessor(ret));
	    stateController.AddState(CreatureState.kRun, new EnemyCreatureRunProcessor(ret));
	    stateController.AddState(CreatureState.kDying, new CreatureDieProcessor(ret));

	    return ret;
	}

	private static Creature generateObjectCreature(CreatureInfo info)
	{
		// The renderer id is always 1 here rather than info.id.
		var renderer = new ObjectRenderer(1);
	    var ret = new ObjectCreature(renderer, info);
	    ret.GetRenderer().SetDummyObjects();

	    TStateController<CreatureState> stateController = ret.GetStateController();
	    stateController.AddState(CreatureState.kIdle, new ObjectIdleProcessor(ret));
	    stateController.AddState(CreatureState.kDying, new ObjectDieProcessor(ret));

	    return ret;
    }

    private static Creature generatePetWarCreature(CreatureInfo info)
    {
        var renderer = new PetRenderer(info.id);
        var ret = new PetWarCreature(renderer, info);
        ret.GetRenderer().SetDummyObjects();

        TStateController<CreatureState> stateController = ret.GetStateController();
        stateController.AddState(CreatureState.kIdle, new CreatureIdleProcessor(ret));
        stateController.AddState(CreatureState.kAttack, new PetWarCreatureAttackProcessor(ret));
        stateController.AddState(CreatureState.kIdleRun, new PetWarCreatureRunProcessor(ret));
        stateController.AddState(CreatureState.kRun, new PetWarCreatureRunProcessor(ret));
        // Pet-war creatures have their own attack and run processors but share the character die,
        // dying and battle-idle ones.
        stateController.AddState(CreatureState.kDie, new CharacterDieProcessor(ret));
        stateController.AddState(CreatureState.kDying, new CharacterDyingProcessor(ret));
        stateController.AddState(CreatureState.kBattleIdle, new UserCreatureBattleIdleProcessor(ret));

        return ret;
    }
}
