/*
 * Keeps the jetpack particles and looping sound in step with the player controller. Update starts
 * them when the controller enters the JETPACK state and stops them when it leaves. Both are forced
 * off whenever fuel runs out or the player is dead. The playing flag makes starting and stopping
 * happen on state changes rather than every frame.
 */
using UnityEngine;

public class JetpackParticle : MonoBehaviour 
{
	ParticleSystem jetpackParticleSystem;
	ParticleSystem.EmissionModule jetPackEmission;
	bool playing = false;
	private AudioSource jetpackSound;

	// Use this for initialization
	void Start () 
	{
		jetpackParticleSystem = GetComponent<ParticleSystem> ();
		jetpackParticleSystem.Stop (true);
	}

	// Update is called once per frame
	void Update () 
	{
		if (Singleton<PlayerManager>.Instance.fuelTank.fuelRemaining > 0 && !Singleton<PlayerManager>.Instance.playerDead)
		{
			if (!playing && Singleton<PlayerManager>.Instance.controller.State == CharacterState.JETPACK)
			{
				playing = true;
				jetpackParticleSystem.Play (true);

				// A new looping sound starts only if none is playing, so loops don't stack.
				if(jetpackSound == null || !jetpackSound.isPlaying)
				{
					jetpackSound = SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Jetpack"), true);
				}
			}
			else if (playing && Singleton<PlayerManager>.Instance.controller.State != CharacterState.JETPACK)
			{
				playing = false;
				jetpackParticleSystem.Stop (true);

				if(jetpackSound != null && jetpackSound.isPlaying)
				{
					jetpackSound.Stop ();
				}
			}
		}
		else 
		{
			playing = false;
			jetpackParticleSystem.Stop(true);

			if(jetpackSound != null && jetpackSound.isPlaying)
			{
				jetpackSound.Stop ();
			}
		}
	}

	//Interrupted scene making sound continue
	void OnDestroy()
	{
		if(jetpackSound != null && jetpackSound.isPlaying)
		{
			jetpackSound.Stop ();
		}
	}
}
