using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The story shown once before the first play. It shows for a frame and then reports the end;
/// Close hides it.
/// </summary>
public class Prologue : MonoBehaviour
{
    public void Play(Action finished)
    {
        gameObject.SetActive(true);
        StartCoroutine(playRoutine(finished));
    }

    private IEnumerator playRoutine(Action finished)
    {
        yield return null;
        finished();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
