using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	protected static T instance;
	
	/// <summary>
	/// Access singleton instance through this propriety.
	/// </summary>
	public static T Instance {
		get {
			// The scene is searched only when no instance is cached. A destroyed instance compares
			// equal to null, so the next access searches again.
			if (instance == null) {
				instance = (T) FindObjectOfType(typeof(T));
				
				// If nothing is found, null is returned after the warning. Callers that
				// dereference Instance directly will then throw.
				if (instance == null) {
					Debug.LogWarning("An instance of " + typeof(T) + 
					                 " is needed in the scene, but there is none.");
				}
			}
			
			return instance;
		}
	}
}
