using UnityEngine;
using Batch;

public class BatchManager : Singleton<BatchManager> {

	public BatchPlugin BatchPlugin;

	void Awake () {
		if (BatchPlugin == null)
			BatchPlugin = new BatchPlugin();
	}
}
