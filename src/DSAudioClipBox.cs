/*
 * Loads one audio clip for each AudioClipType value below kSceneEnd from Resources into a static
 * array and serves them by type. LoadAudioClipsRoutine fills the array and then signals
 * completion, and ResetSceneAudioClips drops the array.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DSAudioClipBox : MonoBehaviour
{
    [SerializeField]
    static AudioClip[] m_audioClips = null;

    static int m_defaultAudioClipsLastIndex;

    static int m_commonAudioClipLastIndex;

	public static void ResetSceneAudioClips()
	{
		m_audioClips = null;
	}

    public void LoadAudioClips(System.Action<bool, float> taskDone)
    {
        StartCoroutine("LoadAudioClipsRoutine", taskDone);        
    }

	private System.Collections.IEnumerator LoadAudioClipsRoutine(Action<bool, float> taskDone)
	{
        int lastAudioClipIndex = (int) AudioClipType.kSceneEnd;

        m_defaultAudioClipsLastIndex = lastAudioClipIndex;
        m_audioClips = null;
        m_audioClips = new AudioClip[lastAudioClipIndex];
       
        // Each enum name is the file name under Resources/Sounds; a missing file leaves a null
        // slot, which GetAudioClip returns as is.
        for(int i = 0; i < lastAudioClipIndex; i++)
        {
            string path = ((AudioClipType)i).ToString();
            m_audioClips[i] = Resources.Load<AudioClip>(string.Format("Sounds/{0}", path));
        }
     
        yield return null;
        
        taskDone(true, 1.0f);
    }

	public static AudioClip GetAudioClip(AudioClipType type)
	{
		if (null == m_audioClips)
			return null;

        // Types at or past the loaded count return null, as does any lookup before loading or
        // after a reset.
        if ((int)type >= m_audioClips.Length)
            return null;
		
		return m_audioClips[(int)type];
	}		
}
