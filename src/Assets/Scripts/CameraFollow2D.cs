using UnityEngine;
using System.Collections;

public class CameraFollow2D : Singleton<CameraFollow2D> {

	public Transform target;
	public Vector3 offset = new Vector3(0f, 0f, -10f);

	// true while the map view is on: the camera is pulled back to show the mine
	public bool mapMode;
	public Vector3 mapOffset = new Vector3(0f, 0f, -60f);

	void LateUpdate () {

		if (target == null && Singleton<PlayerManager>.Instance != null)
			target = Singleton<PlayerManager>.Instance.characterGO.transform;

		if (target != null)
			transform.position = target.position + (mapMode ? mapOffset : offset);
	}

	// Call via the HUD's map button
	public void ToggleMapMode()
	{
		mapMode = !mapMode;
		if (mapMode)
			Singleton<UIManager_HUD>.Instance.HideUIControls(false);
		else
			Singleton<UIManager_HUD>.Instance.ShowUIControls();
	}
}
