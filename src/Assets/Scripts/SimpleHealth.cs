using UnityEngine;
using System.Collections;

// The miner's health, from the 2D Platform Controller kit: dying hands the body to the ragdoll, and after
// the delay the miner comes back at the respawn point. Long drops hurt: a carried parachute opens on the way
// down (one is used up) and slows the fall, else landing from deadlyHeight kills (not in god mode).
public class SimpleHealth : MonoBehaviour {

	public float dieDelay = 1.5f;
	public float respawnDelay = 2f;

	public float parachuteHeight = 3f;
	public float deadlyHeight = 10f;
	public float parachuteSpeed = 2.5f;

	RaycastCharacterController controller;
	float terminalVelocity;
	float fallTop;
	bool falling;
	bool parachuteOpen;

	void Start()
	{
		controller = GetComponent<RaycastCharacterController>();
		terminalVelocity = controller.movement.terminalVelocity;
	}

	void Update()
	{
		PlayerManager pm = Singleton<PlayerManager>.Instance;
		float y = transform.position.y;
		if (controller.State == CharacterState.FALLING && !pm.playerDead)
		{
			if (!falling)
			{
				falling = true;
				fallTop = y;
			}
			if (!parachuteOpen && fallTop - y >= parachuteHeight && pm.inventory.Own(InventoryItem_Enum.Parachute) && pm.inventory.Use(InventoryItem_Enum.Parachute, pm.GetPlayerTileIndex()))
			{
				parachuteOpen = true;
				pm.OpenParachute();
				controller.movement.terminalVelocity = parachuteSpeed;
			}
			return;
		}
		bool landed = controller.State == CharacterState.IDLE || controller.State == CharacterState.WALKING || controller.State == CharacterState.RUNNING;
		if (falling && landed && !parachuteOpen && !pm.playerDead && !pm.godModeActive && fallTop - y >= deadlyHeight)
		{
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("FallDeath"));
			Debug.Log("Player killed by Fall!");
			pm.playerStats.totalFallDeaths++;
			Die();
		}
		if (parachuteOpen)
		{
			parachuteOpen = false;
			pm.CloseParachute();
			controller.movement.terminalVelocity = terminalVelocity;
		}
		falling = false;
	}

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
