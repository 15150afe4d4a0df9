/*
 * Transition with no visuals: progress is ignored, starting it stops the background music, and
 * ending it completes at once.
 */
using UnityEngine;
using System;
using PelbeLor.Library;

public class SceneTransitionBasic : SceneTransition
{
	public override void SetProgressValue (float p, string d)
	{

	}

	public override void PlayAnimation ()
	{
		isAnimating = false;

		TMonoSingleton<SoundManager>.Instance.StopBGM();
	}

	public override void EndAnimation (System.Action AnimationDone)
	{
		isAnimating = false;
		AnimationDone ();
	}
}
