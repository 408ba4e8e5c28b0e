using UnityEngine;
using System.Collections;

// The miner's health, from the 2D Platform Controller kit: dying hands over to the ragdoll, and the
// miner comes back at the respawn point after the delay.
public class SimpleHealth : MonoBehaviour {

	public float dieDelay = 1.5f;
	public float respawnDelay = 2f;

	public void Die(bool airborne = false)
	{
		Singleton<PlayerManager>.Instance.KillPlayer();
	}

	public IEnumerator Respawn()
	{
		yield return new WaitForSeconds(respawnDelay);
		transform.position = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(Singleton<MineManager>.Instance.respawnPoint);
		Singleton<PlayerManager>.Instance.Respawn();
	}
}
