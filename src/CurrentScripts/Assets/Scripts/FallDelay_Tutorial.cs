using UnityEngine;
using System.Collections;
using Rotorz.Tile;


/// <summary>
/// Makes the gameObject fall when there's no tile below it in the mine grid, has the option to 
/// pause first.
/// </summary>
public class FallDelay_Tutorial : MonoBehaviour 
{
	public bool isLadder;
	public float fallDelay, mass = 1; //How long to wait before falling
	public float raycastDist = .5f;
	public GameObject particleEffectPrefab; //The prefab that spawns before the block falls
	private bool delaying;
	private bool fall;
	private Vector3 start;
	private Transform cachedTransform;
	TileSystem ts;
	TileIndex currentTileIndex;
	public BoxCollider[] LadderStepColliders;
	public GameObject LandingParticle;
	private bool startFallUpdate;
	private AudioSource fallSound;
	private int raycastLayerMask = -1;
	public bool doFallUpdate = true;

	void Start () 
	{
		cachedTransform = transform;
		ts =  Singleton<TileSystemManager>.Instance.MineTileSystem;
		currentTileIndex = ts.ClosestTileIndexFromWorld(cachedTransform.position);

		// Ladders and other objects share this mask, unlike in FallDelay.
		raycastLayerMask = ~(1 << LayerMask.NameToLayer("Ore") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("OtherPhysics") | 1 << LayerMask.NameToLayer("ElevatorRange")); 


		TileIndex below = currentTileIndex;
		below.row += 1;

		// A support below holds ladders up as well, unlike in FallDelay.
		if(ts.GetTile(below) == null && Singleton<TileSystemManager>.Instance.BridgeTileSystem.GetTile(below) == null && Singleton<TileSystemManager>.Instance.SupportTileSystem.GetTile(below) == null)
		{
			startFallUpdate = true;
			doFallUpdate = true;
		}
	}
	
	IEnumerator WaitThenFall(Vector3 pos)
	{
		delaying = true;
		TileIndex tiTemp = ts.ClosestTileIndexFromWorld(pos);
		TileData tdTemp = ts.GetTile(tiTemp.row + 1, tiTemp.column);
		if(tdTemp == null || !TileFlags.TileCanFall(tdTemp.UserFlags))
		{
			if(isLadder == false && particleEffectPrefab != null)
			{
				GameObject obj = CFX_SpawnSystem.GetNextObject (particleEffectPrefab, true);
				obj.transform.position = transform.position - new Vector3(0, .5f, 0);
				gameObject.GetComponentInChildren<Animation>().Play ();

				if(!startFallUpdate)
				{
					fallSound = SoundManager.PlaySFX (SoundManager.LoadFromGroup ("RockfallStart"));
				}
			}
			else if(isLadder == true && delaying == true && isLadder == true) //only make the ladder colliders inactive
			{
				foreach(var stepCollider in LadderStepColliders)
				{
					stepCollider.enabled = false;
				}
			}

			yield return new WaitForSeconds(fallDelay);
		}

		fall = true;
		delaying = false;
	}

	public void Fall()
	{
		// Only a disabled component is re-armed. On an enabled one this call changes nothing.
		if(enabled == false)
		{
			enabled = true;
			doFallUpdate = true;
		}
	}

	//Only make objects that hang from the ceiling fall using this script
	void LateUpdate () 
	{
		// Runs in LateUpdate, after other scripts have moved the object this frame.
		if(doFallUpdate)
		{
			Vector3 pos = cachedTransform.position;
			start = pos;

			if(!Physics.Raycast (start, Vector3.down, raycastDist, raycastLayerMask))
			{
					// This script never moves the object itself. The coroutine only sets fall once
					// the delay has passed, and landing is detected by the next hit below.
					if(!delaying && !fall)
					{
						StartCoroutine(WaitThenFall(start));
					}
			}
			else
			{
				// There is no strike count here; a single hit after fall is set ends the fall.
				if(fall == true) //We were falling so we've now hit the ground
				{
					doFallUpdate = false;
					fall = false;

					if(startFallUpdate)
					{
						startFallUpdate = false;
					}

					//Snap our position back into the grid so it's perfectly alligned
					var tempInd = ts.ClosestTileIndexFromWorld(cachedTransform.position);
					var tempPos = ts.WorldPositionFromTileIndex(tempInd, true);
					// Snaps to the nearest cell centre so the next grid lookup sees exact
					// alignment.
					cachedTransform.position = tempPos;

					if(LandingParticle != null)
					{
						GameObject obj = CFX_SpawnSystem.GetNextObject (LandingParticle, true);
						// The particle is placed from currentTileIndex, the last tracked cell,
						// 0.51 below its centre.
						Vector3 temp = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex (currentTileIndex, true);
						temp.y -= .51f;
						obj.transform.position = temp;
					}
				}
			}


			var newTileIndex = ts.ClosestTileIndexFromWorld(start);
			if(newTileIndex != currentTileIndex)
			{
				//If we have fell into a new tile we need to move the data into a new tileData at the new index
				TileData tempTileData = ts.GetTile(currentTileIndex);
				// Copy into the new cell, detach the object from the old data, then erase the old
				// cell. In this order, erasing cannot take the moved object with it.
				if(tempTileData != null)
				{
					ts.SetTileFrom(newTileIndex.row, newTileIndex.column, tempTileData);
					//set it's gameobject to null because the TileData set into newTileIndex is a duplicate and would clash
					tempTileData.gameObject = null;
				}

				//Erase the remnants of the TileData from the old index
				ts.EraseTile(currentTileIndex);

				//if this is an ore block we need to check above it to see if it went over a support
				//Don't want to do this for ladders
				if(!isLadder)
				{
					TileIndex subInd = currentTileIndex;
					// Rows grow downward, so row - 1 is the cell above the vacated one. Row 0 is
					// never checked.
					subInd.row -= 1;
					if(subInd.row > 0)
					{
						TileData td = Singleton<TileSystemManager>.Instance.SupportTileSystem.GetTile(subInd);
						if(td != null && TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Support)
						{
							//This restores support to that location
							Singleton<MineManager>.Instance.PlaceSupportAtIndex(currentTileIndex);
						}
					}
				}

				currentTileIndex = newTileIndex;

				//Because we moved this tile to a closer row/col it could have outer tiles that are now left with nothing
				//under them so we call a method from the mine that checks for changes in move order and checks every side
				Singleton<MineManager>.Instance.MakeTilesFall(currentTileIndex);

			}
		}
		else
		{
			enabled = false;
		}
	}

	//On load screen interrupt stop sound
	void OnDestroy()
	{
		if(fallSound != null && fallSound.isPlaying)
		{
			fallSound.Stop ();
		}
	}
}
