/*
 * Refreshes the HUD every frame with the player's depth and the number of artifact locations left
 * in MineManager, and lets callers show or hide both labels together.
 */
using UnityEngine;


public class UIDepthLabelUpdate : Singleton<UIDepthLabelUpdate>
	{
	public GameObject depthTextGO;
	public UnityEngine.UI.Text depthText;
	public GameObject artifactsRemainingGO;
	public UnityEngine.UI.Text artifactsRemainingText;

	private PlayerManager pm;

	// Use this for initialization
	void Start () 
		{
		// Cached once in Start, so Update relies on PlayerManager existing by then.
		pm = Singleton<PlayerManager>.Instance;
		}
	
	// Update is called once per frame
	void Update () 
		{
		depthText.text = (pm.playerDepth).ToString();
		artifactsRemainingText.text = (Singleton<MineManager>.Instance.artifactLocationList.Count).ToString();
		}

	public void ShowDepthLabel()
		{
		depthTextGO.SetActive (true);
		artifactsRemainingGO.SetActive (true);
		}

	public void HideDepthLabel()
		{
		depthTextGO.SetActive (false);
		artifactsRemainingGO.SetActive (false);
		}


	}
