/*
 * Wraps a pooled effect object whose Animator plays a state named after its EffectType. Initialize
 * must run before Play, since Play uses the Animator it caches. Off and OffAndSetParent deactivate
 * the object, return it under its stored parent and fire the pending done callback once, and
 * IsFree reports an inactive object as available for reuse.
 */
using UnityEngine;
using System;

public class EffectFunc : MonoBehaviour
{	
	private Transform			m_parent;
	private Animator			m_animator;

	private EffectType 			m_effectType;

    private Action              m_animationDoneEvent;

	//==================================================
	// @EffectFunc Property
	//==================================================
	//------------------------------
	//
	public EffectType GetEffectType()
	{
		return m_effectType;
	}
		
	//==================================================
	// @EffectFunc Method
	//==================================================
	//------------------------------
	// Off
	public void Off()
	{
        // Off skips reparenting when no parent was stored, while OffAndSetParent reparents
        // unconditionally.
        if (null != m_parent)
        {
            this.transform.SetParent(m_parent);
        }

		this.gameObject.SetActive(false);

        if (null != m_animationDoneEvent)
        {
            m_animationDoneEvent();
            // Cleared after the call, so the callback fires once per registration, and a callback
            // set from inside that callback is dropped.
            m_animationDoneEvent = null;
        }
	}
	
	//------------------------------
	// IsFree
	public bool IsFree()
	{
		return !this.gameObject.activeSelf;
	}


	//------------------------------
	// Initialize
	public void Initialize(Transform parent, EffectType effectType)
	{
		m_parent = parent;
		m_effectType = effectType;
		
	    m_animator = this.GetComponent<Animator>();
	}

    //------------------------------
    // Play
    public void Play()
    {
        if (!m_animator.enabled)
        {
            m_animator.enabled = true;
        }

        // Restarts the state from normalized time 0 on layer 0, so playing an effect that is
        // already running starts it over.
        m_animator.Play(m_effectType.ToString(), 0, 0.0f);
	}

    public void SetAnimationDoneEvent(Action animationDoneEvent)
    {
        m_animationDoneEvent = animationDoneEvent;
    }

    //----------------------------
    // Function for rising position pop
    public void OffAndSetParent()
    {
        this.transform.SetParent(m_parent);

        this.gameObject.SetActive(false);

        if (null != m_animationDoneEvent)
        {
            m_animationDoneEvent();
            m_animationDoneEvent = null;
        }
    }
}
