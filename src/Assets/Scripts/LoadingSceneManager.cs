/*
 * Waits until the MineManager singleton reports MapLoaded, then loads LevelScene additively and
 * asynchronously. While that runs, it shows localized progress text every frame, then logs the
 * total time and destroys its own object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class LoadingSceneManager : MonoBehaviour
{
	public Text loadingText;
	bool loading;
	AsyncOperation async;

	float fullStartTime;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// The loading flag set in the coroutine makes sure the load starts only once.
		if (Singleton<MineManager>.Instance.MapLoaded && !loading)
		{
			loadingText.text = I2.Loc.ScriptLocalization.Get("Loading/GENERATING MINE") + "... ";
			fullStartTime = Time.realtimeSinceStartup;
			StartCoroutine(LoadLevel("LevelScene"));
		}

		if (async != null)
		{
			// progress runs from 0 to 1; the cast truncates, so 0.456 shows as 45%.
			loadingText.text = I2.Loc.ScriptLocalization.Get("Loading/LOADING") + "... " +(int)(async.progress * 100)+"%";
			Debug.Log("Loading: " + async.progress * 100 + "%");
		}
	}

	IEnumerator LoadLevel(string name)
	{
		loading = true;
		async = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);

		yield return async;
		Debug.Log("Loading complete");
		float fullElapsedTime = Time.realtimeSinceStartup - fullStartTime;
		Debug.Log("Total Mine Gen Time: " + fullElapsedTime.ToString());
		Destroy(gameObject, 0.1f);
	}


}
