/*
 * Base creature renderer. Construction initializes animations and names the root object after the
 * id. SetDummyObjects finds the hp_dummy and hit_dummy children, or falls back to its own
 * transform.
 */
using System;
using SeltaRia;
using UnityEngine;

public abstract class CreatureRenderer : TMonoRenderer<CreatureAnimationType>, IDisposable
{
	public Transform	Dummy_UI;
	public Transform	Dummy_Hit;
	
	public float direction; // -1 : left, 1 : right

    public CreatureRenderer(int id)
    {
        initializeAnimation();
        
        GetRootObject().name = id.ToString();
    }

    public void SetDummyObjects()
    {
        Dummy_UI = GetPrefabObject().transform.Find("hp_dummy");
        if (Dummy_UI == null)
        {
            Dummy_UI = GetTransform();
        }

		Dummy_Hit = GetPrefabObject().transform.Find("hit_dummy");
        if (Dummy_Hit == null)
		{
			Dummy_Hit = GetTransform();
		}
    }

	public GameObject GetObject()
	{
		return m_prefabObject;
	}

	/// <summary>
	/// Each call turns 180 degrees about y without touching direction.
	/// </summary>
	public void ReverseDirection()
	{
		var angles = GetTransform().localEulerAngles;
		angles.y -= 180.0f;
		GetTransform().localEulerAngles = angles;
	}
}
