using UnityEngine;
using System.Collections;
using Rotorz.Tile;


/// <summary>
/// Makes the bridge fall when nothing supports either of its ends, has the option to 
/// pause first.
/// </summary>


public class FallDelay_Bridge : MonoBehaviour 
{
	public float fallDelay, mass = 1, terminalVelocity = 3; //How long to wait before falling
	private bool delaying;
	private bool fall;
	private Vector3 start;
	private Transform cachedTransform;
	TileSystem ts;
	TileIndex currentTileIndex;
	private float maxFrameTime = 0.033f;
	private Vector3 velocity = Vector3.zero;
	private int raycastLayerMask = -1;


	void Start () 
	{
		cachedTransform = transform;
		// The TileSystem is taken from the grandparent, so the bridge must sit exactly two levels
		// beneath it.
		ts = transform.parent.transform.parent.GetComponent<TileSystem>();
		currentTileIndex = ts.ClosestTileIndexFromWorld(cachedTransform.position);

		// Only support colliders are ignored.
		raycastLayerMask = ~(1 << LayerMask.NameToLayer("Support")); 
	}

	IEnumerator WaitThenFall(Vector3 pos)
	{
		delaying = true;
		TileIndex tiTemp = ts.ClosestTileIndexFromWorld(pos);
		TileData tdTemp = ts.GetTile(tiTemp.row + 1, tiTemp.column);
		// If the tile below can itself fall, the delay is skipped.
		if(tdTemp == null || !TileFlags.TileCanFall(tdTemp.UserFlags))
		{
			yield return new WaitForSeconds(fallDelay);
		}

		fall = true;
		delaying = false;
	}
	
	void Update () 
	{
		Vector3 pos = cachedTransform.position;
		start = pos;

		Vector3 raycastPos1 = pos;
		raycastPos1.x -= 1;
		Vector3 raycastPos2 = pos;
		raycastPos2.x += 1;
		// Casts from each end, one unit left and right of centre, reaching 0.5 down. If either end
		// has nothing beneath it, the bridge falls.
		if(!Physics.Raycast (raycastPos1, Vector3.down, 0.5f, raycastLayerMask) || !Physics.Raycast (raycastPos2, Vector3.down, 0.5f, raycastLayerMask))
		{
			if(fallDelay >= .01f) //Only pause if delay is  greater than a small number
			{
				if(fall == false)
				{
					if(delaying == false)
					{
						StartCoroutine(WaitThenFall(start));
					}
				}
				else
				{
					MakeBlockFall();
				}
			}
			else
			{
				fall = true;
				MakeBlockFall();
			}
		}
		else
		{
			// There is no strike count here; one frame with both ends resting ends the fall.
			if(fall == true) //We were falling so we've now hit the ground
			{
				fall = false;
				velocity = Vector3.zero;
			}
		}

		// Same cell move as the mine blocks: copy the tile data to the new cell, detach the old
		// data's object, erase the old cell, and restore a support left in the cell above.
		var newTileIndex = ts.ClosestTileIndexFromWorld(start);
		if(newTileIndex != currentTileIndex)
		{
			//If we have fell into a new tile we need to move the data into a new tileData at the new index
			TileData tempTileData = ts.GetTile(currentTileIndex);
			ts.SetTileFrom(newTileIndex.row, newTileIndex.column, tempTileData);
			//set it's gameobject to null because the TileData set into newTileIndex is a duplicate and would clash
			tempTileData.gameObject = null;

			//Erase the remnants of the TileData from the old index
			ts.EraseTile(currentTileIndex);

			//if this is an ore block we need to check above it to see if it went over a support
			TileIndex subInd = currentTileIndex;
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

			currentTileIndex = newTileIndex;
		}

	}

	void MakeBlockFall ()
	{
		float deltaTime = Mathf.Min(Time.deltaTime, maxFrameTime); 
		velocity.y += deltaTime * Physics.gravity.y * mass;
		float downwardSpeed = Mathf.Max(velocity.y * deltaTime, -terminalVelocity * deltaTime);
		cachedTransform.Translate(0, downwardSpeed, 0, Space.World);
		if(Physics.Raycast (cachedTransform.position, Vector3.down, 0.5f, raycastLayerMask))
		{
			var tempInd = ts.ClosestTileIndexFromWorld(cachedTransform.position);
			var tempPos = ts.WorldPositionFromTileIndex(tempInd, true);
			cachedTransform.position = tempPos;
		}
	}
}
