using UnityEngine;

public class TileIndexFollowPlayer : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
	{
		// Overwrites the position every frame, so any other movement of this object is lost.
		this.transform.position = Singleton<PlayerManager>.Instance.GetPlayerTileIndexWorldPosition ();
    }
}
