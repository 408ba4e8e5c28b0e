using UnityEngine;
using System.Collections;

// The miner's health, from the 2D Platform Controller kit: dying hands the body to the ragdoll, and after
// the delay the miner comes back at the respawn point.
public class SimpleHealth : MonoBehaviour {

	public float dieDelay = 1.5f;
	public float respawnDelay = 2f;

	public void Die(bool airborne = false)
	{
		PlayerManager pm = Singleton<PlayerManager>.Instance;
		if (!pm.playerDead)
		{
			pm.KillPlayer();
			pm.characterModelGO.GetComponent<PlayerMecanimAnimator>().EnableRagdoll();
		}
	}

	public IEnumerator Respawn()
	{
		yield return new WaitForSeconds(respawnDelay);
		PlayerManager pm = Singleton<PlayerManager>.Instance;
		pm.characterModelGO.GetComponent<PlayerMecanimAnimator>().DisableRagdoll();
		Vector3 respawnPosition = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(Singleton<MineManager>.Instance.respawnPoint);
		transform.position = new Vector3(respawnPosition.x, respawnPosition.y - 0.25f, 0);
		pm.Respawn();
	}
}
