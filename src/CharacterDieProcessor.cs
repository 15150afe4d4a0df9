/*
 * Handles the dead state of characters, pets and pet-war creatures. Begin caches the dungeon,
 * strips the health slider and symbol mark, plays the die animation, resets the time buff effect
 * and refreshes the party-died display. Update acts only in a normal dungeon in the play state. A
 * dead creature that CanRevive is revived to full HP with an effect, sound and heal popup, while
 * one no longer dead is just refilled; both return to kAttack.
 */
using PelbeLor.Library;
using UnityEngine;

public class CharacterDieProcessor : IStateProcessor
{
    /// <summary>
    /// Set in Begin; Update dereferences it, so Begin must run first.
    /// </summary>
    private Dungeon m_dungeon;

    private Creature m_parent;

    public CharacterDieProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        m_dungeon = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon();

        m_parent.RemoveHealthSlider();
		m_parent.RemoveSymbolMarkUI();
		m_parent.GetRenderer().Play(CreatureAnimationType.kDie, true, GameConstant.DieAnimationSpeed);
        m_parent.ResetDungeonTimeBuffEffect();

        updateCurrentPartyMemberDiedCreature();
    }

    public void Update(float dt)
    {
        if (m_dungeon.GetDungeonType() != DungeonType.kNormal)
        {
            return;
        }

        if (m_dungeon.GetState() == DungeonState.kPlay)
        {
            if (m_parent.IsDie())
            {
                // A dead creature that cannot revive stays here, rechecking each frame.
                if (m_parent.CanRevive())
                {
                    TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.fx_active_shieldBreak));

                    if (m_parent != null && m_parent.GetRenderer() != null)
                    {
                        EffectFunc effect = TMonoSingleton<EffectManager>.Instance.GetEffect(EffectType.ef_resurrection);
                        effect.transform.position = m_parent.GetRenderer().GetPosition();
                    }

					m_parent.AttachSymbolMarkUI();
					// The popup shows Recover's return value, wrapped in a rich-text color tag.
					var restoredHp = m_parent.Recover(m_parent.Stat.MaxHp);

					(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame).DrawDamageText(
						m_parent.GetRenderer().GetObject(),
						string.Format("<color=#27FF44FF>{0}</color>",CommonLogic.ConvertScalingNumber(restoredHp)));

                    // 어택프로세서로 넘어가면 됨
                    m_parent.ChangeState(CreatureState.kAttack);

                    updateCurrentPartyMemberDiedCreature();
                }
            }
            else
            {
				// Reached when the dead flag is already clear; HP is still refilled to MaxHp
				// before resuming.
				m_parent.AttachSymbolMarkUI();
				// 체력 재생성 및 체력바
				m_parent.Recover(m_parent.Stat.MaxHp);
                m_parent.ChangeState(CreatureState.kAttack);
                updateCurrentPartyMemberDiedCreature();
            }
        }
    }

    /// <summary>
    /// Skips the redraw when no UIGame is returned.
    /// </summary>
    private void updateCurrentPartyMemberDiedCreature()
    {
        UIGame gameui = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
        if (null != gameui)
        {
            gameui.DrawCurrentPartyMemeberDiedCreature();
        }
    }

    public void End()
    {
    }

    public bool IsInterruptable()
    {
        return true;
    }

	public void Pause(float time) { }
}
