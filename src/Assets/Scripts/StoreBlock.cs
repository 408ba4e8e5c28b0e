/*
 * Runs the shop while a living player stands in the trigger outside map mode: every physics step
 * shows the shop button and sells the backpack. Leaving the trigger hides the button.
 */
using UnityEngine;

public class StoreBlock : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider other){
		if(other.gameObject.tag == "Player"){
			if(!Singleton<PlayerManager>.Instance.playerDead){
				if(!Singleton<CameraFollow2D>.Instance.mapMode){
					Singleton<UIManager_Shop>.Instance.ShowShopButton();
					Singleton<PlayerManager>.Instance.SellBackpack();
				}
			}
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Player"){
			Singleton<UIManager_Shop>.Instance.HideShopButton();
		}
	}
}
