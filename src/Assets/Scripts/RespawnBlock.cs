/*
 * Records where the player starts in the mine when the respawn block starts. The point one unit
 * above the block sets the respawn tile, the starting row and the start point. A saved player
 * location for the current slot and level replaces the start point only when it lies strictly
 * inside the box between the world positions of tile (0,0) and the last row and column. Otherwise
 * the block's own point stays.
 */
using UnityEngine;

public class RespawnBlock : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Vector3 startPos = transform.position;
		startPos.y += 1f;
		Singleton<MineManager>.Instance.respawnPoint = Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(startPos);
		Singleton<MineManager>.Instance.startLevel = Singleton<MineManager>.Instance.respawnPoint.row;
		Singleton<MineManager>.Instance.startPoint = startPos;

		Vector3 extentMin = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(Singleton<TileSystemManager>.Instance.MineTileSystem.RowCount-1,Singleton<TileSystemManager>.Instance.MineTileSystem.ColumnCount-1,true);
		Vector3 extentMax = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(0,0,true);

		if(ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+"L"+(int)(Singleton<LevelManager>.Instance.currentLevel)+".dat?tag=playerLocation")){
			Vector3 obtainedStartPoint = ES2.Load<Vector3>("SG"+Singleton<LevelManager>.Instance.saveSlot+"L"+(int)(Singleton<LevelManager>.Instance.currentLevel)+".dat?tag=playerLocation");
			if(obtainedStartPoint.x > extentMax.x && obtainedStartPoint.x < extentMin.x && obtainedStartPoint.y < extentMax.y && obtainedStartPoint.y > extentMin.y){
				Singleton<MineManager>.Instance.startPoint = obtainedStartPoint;
			}
		}
	}
}
