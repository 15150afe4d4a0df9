using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Keeps the background music and sound effects that are playing. Nothing is heard here.
/// </summary>
public class SoundManager : TMonoSingleton<SoundManager>
{
    public AudioClip CurrentBGM { get; private set; }

    private HashSet<string> m_playingSFX = new HashSet<string>();

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }

    public void PlayBGM(AudioClip clip, float fadeTime, float volume, bool loop)
    {
        CurrentBGM = clip;
    }

    public void StopBGM()
    {
        CurrentBGM = null;
    }

    /// <summary>
    /// A clip that was never loaded plays nothing.
    /// </summary>
    public void PlaySFX(AudioClip clip)
    {
        if (clip != null)
            m_playingSFX.Add(clip.name);
    }

    public void StopSFX(string name)
    {
        m_playingSFX.Remove(name);
    }

    /// <summary>
    /// Stops everything, as on a scene change.
    /// </summary>
    public void Reset()
    {
        CurrentBGM = null;
        m_playingSFX.Clear();
    }
}
