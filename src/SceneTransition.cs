/*
 * Base for the overlay shown during a scene change. It persists across the level load, calls named
 * initialize methods on the SceneMaster object one after another, maps their progress onto the
 * upper half of the bar and calls the completion callback after a short hold. Subclasses supply
 * the progress display and the start and end animations.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class SceneTransition : MonoBehaviour
{
    protected List<string> m_initializeMethodNames;

    /// <summary>
    /// Counts the methods already sent; it is never reset, so each instance runs a single
    /// transition.
    /// </summary>
    protected int m_totalCallCount;

    protected Action InitializeCompleted;

    protected bool isAnimating;
    public bool IsAnimating { get { return isAnimating; } }

    [SerializeField]
    protected Canvas m_canvas;

    private void Awake()
    {
        DontDestroyOnLoad (gameObject);
    }

    public void DestroyObject()
    {
        Destroy(gameObject);
    }

    GameObject masterObject;
    GameObject MasterObject
    {
        get
        {
            // Unity treats a destroyed object as null here, so the lookup runs again once the old
            // SceneMaster is gone.
            if (null == masterObject)
            {
                masterObject = GameObject.Find("SceneMaster");
            }
            return masterObject;
        }
    }

    public virtual void StartTransition(List<string> initializeMethodNames, Action InitializeCompleted)
    {
        this.InitializeCompleted = InitializeCompleted;

        m_initializeMethodNames = initializeMethodNames;		

        // With no method names or no SceneMaster, initialization ends at once.
        if (m_initializeMethodNames.Count == 0 || null == MasterObject)
            StartCoroutine ("EndInitialization");
        else
            Initialize(true, 1.0f);
    }

    protected void Initialize(bool done, float progress = 1.0f)
    {
        if (done)
        {
            if (m_initializeMethodNames.Count - m_totalCallCount > 0)
            {
                // With N methods, call k starts at 0.5 + k/N*0.5: for N = 4 that is 0.5, 0.625,
                // 0.75 and 0.875.
                float p = m_totalCallCount > 0 ? 0.5f + ((float) m_totalCallCount / (float) m_initializeMethodNames.Count) * 0.5f : 0.5f;

                SetProgressValue (p, m_initializeMethodNames[m_totalCallCount]);
                
				// SendMessage passes Initialize as the callback; the method calls it with done
				// false to report partial progress and with done true to move on to the next name.
				MasterObject.SendMessage(m_initializeMethodNames[m_totalCallCount++], new Action<bool,float>(Initialize));
            }
            else
            {
                StartCoroutine ("EndInitialization");
            }
        }
        else
        {
            // m_totalCallCount already points past the running method, hence the minus one: for N
            // = 4, progress 0.5 during the second method maps to 0.625 + 0.125 * 0.5 = 0.6875.
            float currentSectionStart = 0.5f + ((float)(m_totalCallCount - 1) / (float)m_initializeMethodNames.Count) * 0.5f;
            float currentSectionEnd = 0.5f + ((float)m_totalCallCount / (float)m_initializeMethodNames.Count) * 0.5f;

            SetProgressValue(currentSectionStart + (currentSectionEnd - currentSectionStart) * progress, string.Empty);
        }
    }

    public abstract void SetProgressValue(float p, string d);
	public abstract void PlayAnimation();
	public abstract void EndAnimation(Action AnimationDone);

    IEnumerator EndInitialization()
	{
		SetProgressValue(1.0f, string.Empty);
        // Holds the full bar for half a second before completing.
        yield return new WaitForSeconds(0.5f);
		InitializeCompleted();
    }

    public void SceneLoaded()
    {
        if (null != MasterObject)
            MasterObject.SendMessage("SceneLoaded");
    }

    public virtual void SetCanvasCamera()
    {
        if(null != m_canvas)
            m_canvas.worldCamera = CommonLogic.FindCameraForLayer(gameObject.layer);
    }
}
