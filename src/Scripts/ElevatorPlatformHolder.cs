using UnityEngine;

// Child of the elevator tile's prefab: the platform that rides the elevator's shaft.
public class ElevatorPlatformHolder : MonoBehaviour {

	public void ResizeElevatorRange()
	{
	}
}
