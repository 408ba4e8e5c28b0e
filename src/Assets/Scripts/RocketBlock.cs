using UnityEngine;

public class RocketBlock : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The launch button is shown only while an object tagged Player is inside this trigger.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player"){
			Singleton<UIManager_HUD>.Instance.ShowLaunchButton();
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Player"){
			Singleton<UIManager_HUD>.Instance.HideLaunchButton();
		}
	}
}
