// What a player sees, as text: the loaded scenes, the objects the scripts show and hide, every active
// Text, the character's skin and the ScoreFlash messages.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MarsMinerHost
{
	public static class ScreenPrinter
	{
		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		public static void Print(TextWriter output)
		{
			output.WriteLine("--- screen at " + Time.time.ToString("0.00") + " s ---");
			output.WriteLine("scenes: " + string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
			output.WriteLine("shown: " + string.Join(", ", ShownObjects().Select(PathOf)));
			foreach (Text text in Object.FindObjectsOfType<Text>())
				if (!string.IsNullOrEmpty(text.text)) output.WriteLine("  " + PathOf(text.gameObject) + ": " + text.text);
			foreach (SkinnedMeshRenderer mesh in Object.FindObjectsOfType<SkinnedMeshRenderer>())
				output.WriteLine("skin: " + (mesh.material == null ? "none" : mesh.material.name));
			foreach (string message in ScoreFlash.Messages) output.WriteLine("flash: " + message);
			ScoreFlash.Messages.Clear();
		}

		/// The active objects that the scripts' GameObject fields hold: windows, popups, buttons, flags.
		static IEnumerable<GameObject> ShownObjects()
		{
			var seen = new HashSet<GameObject>();
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (mb.GetType().Assembly != typeof(Scenes).Assembly && mb.GetType().Assembly != typeof(LevelManager).Assembly) continue;
				foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					object value = f.GetValue(mb);
					IEnumerable items = value is GameObject ? new[] { value } : value as IEnumerable<GameObject>;
					if (items == null) continue;
					foreach (GameObject go in items)
						if (go != null && go.activeInHierarchy && seen.Add(go)) yield return go;
				}
			}
		}
	}
}
