/// <summary>
/// Handles a creature's death. Begin plays the die animation and starts a timer that disposes the
/// creature and sends its died event once the animation ends. On each Update while the dungeon is
/// playing, the creature can revive once per death. Reviving stops that timer, restores full HP,
/// shows the healed amount and returns the creature to attacking.
/// </summary>
public class CreatureDieProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;
    private PelbeLor.Library.UpdateTimer m_updateTimer;

    private Dungeon m_dungeon;
    private bool m_isRevived;

    public CreatureDieProcessor(Creature parent)
    {
        m_parent = parent;
        m_updateTimer = new PelbeLor.Library.UpdateTimer();
    }

    public void Begin()
    {
        // The flag is reset on each death, so a creature can revive again after a later death if
        // CanRevive allows it.
        m_isRevived = false;
        m_dungeon = PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon();

        // The animation plays at DieAnimationSpeed, so its clip length is divided by that speed. A
        // 1.2 s clip at speed 2 lasts 0.6 s.
        var dieAniLength = m_parent.GetRenderer().GetLenth(CreatureAnimationType.kDie) / GameConstant.DieAnimationSpeed;
        m_parent.GetRenderer().Play(CreatureAnimationType.kDie, true, GameConstant.DieAnimationSpeed);
        // A timer still running from an earlier death is finished before the timer is reused.
        if(m_updateTimer.IsRun == true)
        {
            m_updateTimer.ForceFinish();
        }
        m_parent.RemoveSymbolMarkUI();
        // Disposal, the died event and slider removal wait until the die animation ends, which
        // leaves a window for revival in Update.
        m_updateTimer.Start(dieAniLength, () =>
        {
            if (m_parent != null)
            {
                m_parent.Dispose();
                m_parent.SendDiedEvent();
                m_parent.RemoveHealthSlider();
            }
        });
        m_parent.ResetDungeonTimeBuffEffect();
    }

    public void Update(float dt)
    {
        if (!m_isRevived && m_parent.CanRevive() == true && m_dungeon.GetState() == DungeonState.kPlay)
        {
            m_isRevived = true;
            // Stopping the timer keeps the death callback from running, so the revived creature is
            // not disposed.
            m_updateTimer.Stop();

            PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.fx_active_shieldBreak));

            if (m_parent != null && m_parent.GetRenderer() != null)
            {
                var effect = PelbeLor.Library.TMonoSingleton<EffectManager>.Instance.GetEffect(EffectType.ef_resurrection);
                effect.transform.position = m_parent.GetRenderer().GetPosition();
            }

            m_parent.AttachSymbolMarkUI();
            // The creature is healed by its max HP and the amount Recover returns is shown as a
            // green number.
            var restoredHp = m_parent.Recover(m_parent.Stat.MaxHp);
            (PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame
            ).DrawDamageText(m_parent.GetRenderer().GetObject(), string.Format("<color=#27FF44FF>{0}</color>", CommonLogic.ConvertScalingNumber(restoredHp)), false);

            m_parent.ChangeState(CreatureState.kAttack);
        }
    }

    public void End()
    {
    }

    public bool IsInterruptable()
    {
        return true;
    }

    public void Pause(float time)
    {
    }
}
