/*
 * Lets the player fling their ragdoll with swipes after death, and plays impact sounds. While
 * PlayerManager reports the player dead, each swipe end pushes the rigidbody, FixedUpdate caps its
 * speed, and hard collisions play a death sound. While the player is alive, the swipe counter is
 * reset.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class RagdollControl : MonoBehaviour {

	private int swipeCount;
	public float forceMultiplier = 1f;
	public float forceSoundLimit = 4000;
	public float maximumSpeed = 50f;
	public int swipeCountLimit = 3;

	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate(){
		if(Singleton<PlayerManager>.Instance.playerDead){
			GetComponent<Rigidbody>().velocity = Vector3.ClampMagnitude(GetComponent<Rigidbody>().velocity, maximumSpeed);
		}else{
			// Resetting the counter while alive gives each death a fresh allowance of
			// swipeCountLimit swipes.
			swipeCount = 0;
		}
	}

	void OnEnable(){
		EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;
	}

	void OnDisable(){
		EasyTouch.On_SwipeEnd -= EasyTouch_On_SwipeEnd;
	}

	void OnDestroy(){
		EasyTouch.On_SwipeEnd -= EasyTouch_On_SwipeEnd;
	}

	void EasyTouch_On_SwipeEnd (Gesture gesture) {
		if(Singleton<PlayerManager>.Instance.playerDead && swipeCount < swipeCountLimit){
			Debug.Log("Swipe End: "+gesture.swipeVector);
			// Swipe pixels are divided by screen height, so a 540-pixel swipe on a 1080-pixel
			// screen with multiplier 1 adds a force of 0.5.
			GetComponent<Rigidbody>().AddForce(gesture.swipeVector.x/Screen.height*forceMultiplier, gesture.swipeVector.y/Screen.height*forceMultiplier,0);
			swipeCount++;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (Singleton<PlayerManager>.Instance.playerDead)
		{
			float mass;
			if(collision.rigidbody)
			{
				mass = collision.rigidbody.mass;
			}else{
				// A collider with no rigidbody counts as mass 1000. Hitting static ground at
				// relative speed 5 therefore gives 5000, which passes the default limit of 4000 on
				// x or y. The z component is never checked.
				mass = 1000f;
			}
			
			Vector3 force = collision.relativeVelocity * mass; // = vel/time * mass
			if(force.x > forceSoundLimit || force.x < -forceSoundLimit || force.y > forceSoundLimit || force.y < -forceSoundLimit){
				if(Random.value < 0.5f){
					SoundManager.PlaySFX(SoundManager.LoadFromGroup("StoneDeath"));
				}else{
					SoundManager.PlaySFX(SoundManager.LoadFromGroup("FallDeath"));
				}
			}
		}
	}
}
