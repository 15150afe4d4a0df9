/*
 * Acts as a short transitional state. Begin caches the dungeon, sends the died event and switches
 * the parent to kDie. Update holds the same revive logic as CharacterDieProcessor and acts only in
 * a normal dungeon in the play state. A dead creature that CanRevive is restored to full HP with
 * effect, sound and heal popup, while one no longer dead is refilled; both then return to kAttack.
 */
using PelbeLor.Library;
using UnityEngine;

public class CharacterDyingProcessor : IStateProcessor
{
    private Dungeon m_dungeon;

    private Creature m_parent;

    public CharacterDyingProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        // Cached before the state change below, so the field is set before control leaves this
        // state.
        m_dungeon = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon();

        // 생존 시간 넘김
        m_parent.SendDiedEvent();
        m_parent.ChangeState(CreatureState.kDie);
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
                // Without an available revive the creature stays dead here.
                if (m_parent.CanRevive())
                {
					TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.fx_active_shieldBreak));

					if (m_parent != null && m_parent.GetRenderer() != null)
					{
						EffectFunc effect = TMonoSingleton<EffectManager>.Instance.GetEffect(EffectType.ef_resurrection);
						effect.transform.position = m_parent.GetRenderer().GetPosition();
					}

					m_parent.AttachSymbolMarkUI();
					var restoredHp = m_parent.Recover(m_parent.Stat.MaxHp);

					(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame).DrawDamageText(
						m_parent.GetRenderer().GetObject(), 
						string.Format("<color=#27FF44FF>{0}</color>", CommonLogic.ConvertScalingNumber(restoredHp)));
                    m_parent.ChangeState(CreatureState.kAttack);

                    updateCurrentPartyMemberDiedCreature();
                }
            }
            else
            {
				// Reached when the dead flag is already clear; HP is still refilled before
				// resuming attack.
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

    public void End() { }
    public bool IsInterruptable() { return true; }
	public void Pause(float time) { }
}
