/*
 * Keeps a single teleport node placed by AddNode and, while a Player-tagged collider is inside
 * this trigger and a node exists, shows the HUD teleport button and remembers that collider.
 * TeleportToNode moves the remembered collider to the node, and TeleportToSurface hands off to the
 * node's TeleportNode component.
 */
using UnityEngine;

public class TeleportSurface : Singleton<TeleportSurface>
{
	public GameObject nodePrefab;

	private GameObject node;
	private Collider col;

	public 	void AddNode(Vector3 pos) 
		{ //destroy and replace
		// Only one node exists at a time, so the previous one is destroyed before the new one is
		// placed.
		if (node != null) 
			{
			Destroy (node);
			}

		node = (GameObject)Instantiate(nodePrefab, pos, Quaternion.identity);
		}

	void OnTriggerEnter(Collider other)
		{
		if (other.gameObject.tag == "Player" && node != null)
			{
			Singleton<UIManager_HUD>.Instance.ShowTeleportSurfaceButton();
			col = other;
			}
		}

	void OnTriggerExit(Collider other)
		{
		if (other.gameObject.tag == "Player" && node != null)
			{
			Singleton<UIManager_HUD>.Instance.HideTeleportSurfaceButton();
			col = null;
			}
		}



	public void TeleportToNode()
		{
		if (Singleton<PlayerManager>.Instance.playerDead == false) {
			if (col != null && col.transform.parent) {
				col.GetComponent<RaycastCharacterController> ().Unparent (col.transform.parent.GetComponent<Platform> ());
			}

				if (node != null) {
					SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Teleport"));
					col.transform.position = node.transform.position;
				}
		}
		}
	public void TeleportToSurface()
		{
		if (node != null && Singleton<PlayerManager>.Instance.playerDead == false) 
			{
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Teleport"));
			node.GetComponent<TeleportNode> ().TeleportToSurface ();
			}
		}


	}
