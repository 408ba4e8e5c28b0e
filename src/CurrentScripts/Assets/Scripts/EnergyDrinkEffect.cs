/*
 * Pulses two UI overlays with a heartbeat sound. StartPulse runs the Pulse coroutine, which waits
 * half a period, then repeatedly fades both images in over pulseTime, plays the sound, and fades
 * them out again. StopPulse ends the loop and fades both images out. Start hides the overlays so
 * nothing shows before the first beat.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Pulses two bloodshot overlays in time with a heartbeat sound while the energy drink effect is active.
/// </summary>
public class EnergyDrinkEffect : Singleton<EnergyDrinkEffect>
{
	public Image bloodshotOverlay, bloodshotOverlay2;
	private IEnumerator pulseRoutine;
	private float pulseTime = .6f;

	void Start()
	{
		bloodshotOverlay.canvasRenderer.SetAlpha (0f);
		bloodshotOverlay2.canvasRenderer.SetAlpha (0f);
	}


	void Update () 
	{
		
	}

	public void StartPulse()
	{
		// The enumerator is stored so StopPulse can stop this exact coroutine instance.
		pulseRoutine = Pulse ();
		StartCoroutine (pulseRoutine);
	}

	public void StopPulse()
	{
		StopCoroutine (pulseRoutine);
		bloodshotOverlay.CrossFadeAlpha (0f, pulseTime, false);
		bloodshotOverlay2.CrossFadeAlpha (0f, pulseTime, false);
		pulseRoutine = null;
	}

	IEnumerator Pulse()
	{
		yield return new WaitForSeconds (pulseTime/2);
		while (true) 
		{
			// Alpha is reset to zero first so each beat starts fully hidden, even if the previous
			// fade had not finished.
			bloodshotOverlay.canvasRenderer.SetAlpha (0f);
			bloodshotOverlay2.canvasRenderer.SetAlpha (0f);
			bloodshotOverlay.CrossFadeAlpha (1f, pulseTime, false);
			bloodshotOverlay2.CrossFadeAlpha (1f, pulseTime, false);
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("HeartBeat"));
			yield return new WaitForSeconds (pulseTime);
			bloodshotOverlay.CrossFadeAlpha (0f, pulseTime, false);
			bloodshotOverlay2.CrossFadeAlpha (0f, pulseTime, false);
			yield return new WaitForSeconds (pulseTime);
		}
	}
}
