/*
 * Drops an object under capped gravity whenever a short downward raycast finds nothing below it.
 * Update runs the check each frame and hands the movement to MakeBlockFall, which adds to the
 * velocity and moves the transform. When the ray hits something, the object snaps to the nearest
 * mine grid cell, and landing resets the velocity so the next fall starts from rest.
 */
using UnityEngine;
using Rotorz.Tile;


/// <summary>
/// Makes the gameObject fall when there's nothing below it and snaps it into the mine grid once it lands.
/// </summary>


public class FallDelay_NonTile : MonoBehaviour 
{
	public float mass = 1;
	public float terminalVelocity = 3;
	public float raycastDist = 0.5f;
	private bool fall;
	private Vector3 start;
	private Transform cachedTransform;
	private float maxFrameTime = 0.033f;
	private Vector3 velocity = Vector3.zero;
	private int raycastLayerMask = -1;


	void Start () 
	{
		cachedTransform = transform;

		// The Support, Climable and Ladder layers are left out of the mask, so the object falls
		// through them.
		raycastLayerMask = ~(1 << LayerMask.NameToLayer("Support") | 1 << LayerMask.NameToLayer("Climable") | 1 << LayerMask.NameToLayer("Ladder")); 
	}
	
	void Update () 
	{
		Vector3 pos = cachedTransform.position;
		start = pos;

		if(!Physics.Raycast (start, Vector3.down, raycastDist, raycastLayerMask))
		{
			
			fall = true;
			MakeBlockFall();

		}
		else
		{
			if(fall == true) //We were falling so we've now hit the ground
			{
				fall = false;
				velocity = Vector3.zero;
			}
		}
	}

	void MakeBlockFall ()
	{
		float deltaTime = Mathf.Min(Time.deltaTime, maxFrameTime); 
		velocity.y += deltaTime * Physics.gravity.y * mass;
		// Both values are negative, so Max picks the smaller drop: with terminalVelocity 3 and
		// deltaTime 0.033, the object moves at most 0.099 units a frame, while velocity itself
		// keeps growing.
		float downwardSpeed = Mathf.Max(velocity.y * deltaTime, -terminalVelocity * deltaTime);
		cachedTransform.Translate(0, downwardSpeed, 0, Space.World);

		if(Physics.Raycast (cachedTransform.position, Vector3.down, raycastDist, raycastLayerMask))
		{
			TileIndex tempInd = Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(cachedTransform.position);
			Vector3 tempPos = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(tempInd, true);
			cachedTransform.position = tempPos;
		}

	}
} 
