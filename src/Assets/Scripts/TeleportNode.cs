/*
 * Shows a teleport button while the player is in the trigger and remembers their collider.
 * TeleportToSurface can then move that player to the TeleportSurface position, unparenting them
 * from any platform first.
 */
using UnityEngine;

public class TeleportNode : MonoBehaviour {
	Collider col;

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player"){
			Singleton<UIManager_HUD>.Instance.ShowTeleportNodeButton();
			col = other;
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Player"){
			Singleton<UIManager_HUD>.Instance.HideTeleportNodeButton();
			col = null;
		}
	}

	public void TeleportToSurface(){
		if(col != null){
			if(col.transform.parent){
				col.GetComponent<RaycastCharacterController>().Unparent(col.transform.parent.GetComponent<Platform>());
			}
			col.transform.position = Singleton<TeleportSurface>.Instance.transform.position;
		}
	}
}
