// Stand-in for UnityEngine.GameObject (Unity engine core): components, active state, tag and layer,
// with Awake/OnEnable/OnDisable raised as Unity raises them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		internal string sceneName;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(sceneName); } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			sceneName = SceneManagement.SceneManager.SceneForNewObjects;
			Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transform = (Transform)Activator.CreateInstance(transformType);
			transform.gameObject = this;
			this.components.Add(transform);
			live.Add(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			EngineHost.Register(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive))
					yield return g;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null && t.gameObject.activeInHierarchy) return found;
			}
			return default(T);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive != activeInHierarchy) SetActiveChanged(wasActive);
		}

		/// Raises OnEnable/Awake or OnDisable on this object and the children that follow its active state.
		internal void SetActiveChanged(bool wasActive)
		{
			foreach (GameObject g in FollowingSubtree())
				foreach (Component c in g.components.ToArray())
					if (wasActive) EngineHost.Deactivate(c); else EngineHost.Activate(c);
		}

		IEnumerable<GameObject> FollowingSubtree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					foreach (GameObject g in child.gameObject.FollowingSubtree()) yield return g;
		}

		internal void SetActiveSilently(bool value) { active = value; }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				return live.Where(g => !g.destroyed && g.activeInHierarchy && g.name == parts[parts.Length - 1])
					.FirstOrDefault(g => PathMatches(g.transform, parts));
			}
			return live.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
		}

		static bool PathMatches(Transform t, string[] parts)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.gameObject.name != parts[i]) return false;
			return true;
		}

		public static GameObject FindWithTag(string tag)
		{
			return live.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);
		}
	}
}
