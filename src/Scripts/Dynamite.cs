using UnityEngine;
using System.Collections;

// On MineManager.dynamitePrefab: the lit stick the miner drops (MineManager.DropDynamiteAtPlayerPosition). After its
// fuse it blasts the rock around where it lies and goes.
public class Dynamite : MonoBehaviour {

	public float fuseTime = 3f;
	public int radius = 2;

	void Start()
	{
		StartCoroutine(WaitThenDetonate());
	}

	IEnumerator WaitThenDetonate()
	{
		yield return new WaitForSeconds(fuseTime);
		Singleton<MineManager>.Instance.DetonateDynamiteAtPosition(transform.position, radius);
		Destroy(gameObject);
	}
}
