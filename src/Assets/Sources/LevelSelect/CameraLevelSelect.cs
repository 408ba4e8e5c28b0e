using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CameraLevelSelect : MonoBehaviour {

	// the planets from left to right
	public LevelSelectCollider[] levels;
	public float levelSpacing = 10f;

	public bool SwipeEnabled = true;

	int currentLevel;

	void OnEnable () {
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
	}

	void OnDisable () {
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}

	void Start () {
		levels[currentLevel].HighlightLevel();
	}

	void On_SwipeEnd (Gesture gesture) {
		if (!SwipeEnabled)
			return;

		// swiping left brings the next planet in
		if (gesture.swipeVector.x < 0 && currentLevel < levels.Length - 1)
			MoveToLevel(currentLevel + 1);
		else if (gesture.swipeVector.x > 0 && currentLevel > 0)
			MoveToLevel(currentLevel - 1);
	}

	void MoveToLevel (int index) {
		levels[currentLevel].UnHighlightLevel();
		currentLevel = index;
		transform.position = new Vector3(index * levelSpacing, transform.position.y, transform.position.z);
		levels[currentLevel].HighlightLevel();
	}
}
