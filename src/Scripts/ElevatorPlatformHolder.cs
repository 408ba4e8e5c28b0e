using UnityEngine;
using Rotorz.Tile;

// Child of the elevator tile's prefab: the platform that rides the elevator's shaft. The holder on the shaft's top
// tile fits its range (a trigger on the ElevatorRange layer) to the shaft; while the miner is in range the HUD shows
// the elevator's up and down buttons, and while one is held the car comes under the miner and carries him.
public class ElevatorPlatformHolder : MonoBehaviour {

	public BoxCollider range;
	public GameObject car;
	public float speed = 3f;

	float top, bottom; //the car's floor at the shaft's top and bottom tiles
	bool playerInRange;

	void Start()
	{
		TileIndex above = TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld(transform.position);
		above.row -= 1;
		if (!IsElevator(above)) {
			ResizeElevatorRange();
		}
	}

	public void ResizeElevatorRange()
	{
		TileSystem mineTS = TileSystemManager.Instance.MineTileSystem;
		TileIndex index = mineTS.ClosestTileIndexFromWorld(transform.position);
		while (IsElevator(new TileIndex(index.row + 1, index.column))) {
			index.row += 1;
		}
		top = transform.position.y - 0.5f;
		bottom = mineTS.WorldPositionFromTileIndex(index).y - 0.5f;

		range.center = new Vector3(0, (bottom - top) / 2f, 0);
		range.size = new Vector3(1, top - bottom + 1, 1);
		range.enabled = true;

		if (!car.activeSelf) {
			car.transform.position = new Vector3(transform.position.x, top, transform.position.z);
			car.SetActive(true);
		}
	}

	void FixedUpdate()
	{
		if (!playerInRange || Singleton<PlayerManager>.Instance.playerDead) {
			return;
		}
		UIManager_HUD hud = Singleton<UIManager_HUD>.Instance;
		float direction = hud.ElevatorUpButton.pressed ? 1f : hud.ElevatorDownButton.pressed ? -1f : 0f;
		Transform miner = Singleton<PlayerManager>.Instance.characterGO.transform;
		if (direction != 0f && Mathf.Abs(miner.position.x - transform.position.x) < 0.5f) {
			float floor = Mathf.Clamp(miner.position.y + direction * speed * Time.deltaTime, bottom, top);
			car.transform.position = new Vector3(transform.position.x, floor, transform.position.z);
			miner.position = new Vector3(transform.position.x, floor, miner.position.z);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player" && range.enabled) {
			playerInRange = true;
			Singleton<UIManager_HUD>.Instance.ShowElevatorButton();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player" && playerInRange) {
			playerInRange = false;
			Singleton<UIManager_HUD>.Instance.HideElevatorButton();
		}
	}

	//sawn off with the miner in it
	void OnDestroy()
	{
		if (playerInRange && UIManager_HUD.Instance != null) {
			UIManager_HUD.Instance.HideElevatorButton();
		}
	}

	bool IsElevator(TileIndex index)
	{
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile(index);
		return td != null && TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Elevator;
	}
}
