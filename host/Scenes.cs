// Builds the game's scenes in code, as the Unity scene files held them: the project's components on
// GameObjects with their inspector fields set. Unity scene files are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MarsMinerHost
{
	public static class Scenes
	{
		public static void Build(string scene)
		{
			var roots = new List<GameObject>();
			switch (scene)
			{
				case "IntroScene": roots.Add(Obj("IntroCanvas").Add<UIIntroScene>().gameObject); break;
				case "MenuScene": roots.AddRange(MenuScene()); break;
				case "LevelSelectScene": roots.AddRange(LevelSelectScene()); break;
				case "LoadingScene": roots.AddRange(LoadingScene()); break;
				case "LevelScene": roots.AddRange(LevelScene()); break;
				default: Debug.LogError("The host has no scene " + scene); break;
			}
			Filler.Fill(roots);
		}

		static GameObject[] MenuScene()
		{
			GameObject levelManager = Obj("LevelManager").Add<LevelManager>().gameObject;

			var menu = Obj("MainMenuCanvas").Add<UIManager_MainMenu>();
			menu.newGameButton = Obj("NewGameButton", menu.gameObject);
			menu.newGameWindow = Obj("NewGameWindow", menu.gameObject, false);
			menu.newGameSlot1Text = Label("Slot1Text", menu.newGameWindow);
			menu.newGameSlot2Text = Label("Slot2Text", menu.newGameWindow);
			menu.newGameSlot3Text = Label("Slot3Text", menu.newGameWindow);
			menu.newGameWarningWindow = Obj("NewGameWarningWindow", menu.gameObject, false);
			Label("WarningText", menu.newGameWarningWindow, "DELETE THIS GAME?");

			var popUp = Obj("PopUpCanvas").Add<UIManager_MainMenuPopUp>();
			popUp.popUpWindow = Obj("PopUpWindow", popUp.gameObject, false);
			popUp.popUpText = Label("PopUpText", popUp.popUpWindow);

			var language = Obj("LanguageCanvas").Add<UIManager_Language>();
			language.LanguageMenu = Obj("LanguageMenu", language.gameObject, false);
			GameObject flags = Obj("LanguageButton", language.gameObject);
			language.EnglishButton = Obj("EnglishFlag", flags);
			language.GermanButton = Obj("GermanFlag", flags);
			language.ItalianButton = Obj("ItalianFlag", flags);
			language.SpanishButton = Obj("SpanishFlag", flags);
			language.FrenchButton = Obj("FrenchFlag", flags);

			var skin = Obj("MenuCharacter").Add<MainMenuCharacterSkin>();
			skin.characterSkins = Materials("");
			skin.characterSkinsBackpack = Materials("Backpack");
			skin.characterSkinAccessories = new GameObject[(int)CharacterSkin_ENUM.Num_Skins];
			skin.characterMesh = Obj("CharacterMesh", skin.gameObject).Add<SkinnedMeshRenderer>();
			skin.characterMesh.material = skin.characterSkins[0];
			skin.backpackMesh = Obj("BackpackMesh", skin.gameObject).Add<MeshRenderer>();
			skin.backpackMesh.material = skin.characterSkinsBackpack[0];

			return new[] { levelManager, menu.gameObject, popUp.gameObject, language.gameObject, skin.gameObject };
		}

		/// One material a skin, named after it.
		static Material[] Materials(string suffix)
		{
			return Enumerable.Range(0, (int)CharacterSkin_ENUM.Num_Skins)
				.Select(i => new Material { name = (CharacterSkin_ENUM)i + suffix }).ToArray();
		}

		static GameObject[] LevelSelectScene()
		{
			var select = Obj("LevelSelectCanvas").Add<UIManager_LevelSelect>();
			select.newMinePopUp = Obj("NewMinePopUp", select.gameObject, false);
			select.tutorialPopUp = Obj("TutorialPopUp", select.gameObject, false);
			select.tutorialButton = Obj("TutorialButton", select.gameObject);
			select.tutorialButton.Add<Button>().onClick.AddListener(select.OnClick_TutorialButton);

			select.camLevelSel = Obj("LevelSelectCamera").Add<CameraLevelSelect>();
			var handlers = new Dictionary<Level_Enum, UnityEngine.Events.UnityAction>
			{
				{ Level_Enum.Meteor, select.OnClick_MeteorButton }, { Level_Enum.Moon, select.OnClick_MoonButton },
				{ Level_Enum.Star, select.OnClick_StarButton }, { Level_Enum.Ice, select.OnClick_IceButton },
				{ Level_Enum.Cheese, select.OnClick_CheeseButton }, { Level_Enum.Mars, select.OnClick_MarsButton },
			};
			var planets = new List<LevelSelectCollider>();
			for (Level_Enum level = Level_Enum.Meteor; level < Level_Enum._NUM_LEVELS; level++)
			{
				var planet = Obj(level.ToString()).Add<LevelSelectCollider>();
				planet.level = level;
				planet.transform.position = new Vector3((int)level * select.camLevelSel.levelSpacing, 0, 0);
				Obj("Model", planet.gameObject).Add<Animation>();
				planet.Flag = Obj("Flag", planet.gameObject);
				planet.Menu = Obj("Menu", planet.gameObject, false);
				Label("Name", planet.Menu, level.ToString().ToUpper());
				planet.MineButton = Obj("MineButton", planet.Menu).Add<Button>();
				planet.MineButton.onClick.AddListener(handlers[level]);
				planet.LockImage = Obj("LockImage", planet.Menu, false);
				planets.Add(planet);
			}
			select.camLevelSel.levels = planets.ToArray();

			return new[] { select.gameObject, select.camLevelSel.gameObject }.Concat(planets.Select(p => p.gameObject)).ToArray();
		}

		static GameObject[] LoadingScene()
		{
			GameObject levelManager = Obj("LevelManager").Add<LevelManager>().gameObject;
			var tileSystems = Obj("TileSystemManager").Add<TileSystemManager>();
			var mine = Obj("MineManager").Add<MineManager>();
			mine.tileMapSerializer = Obj("TileMapSerializer").Add<TileMapSerializer>();
			var generator = Obj("MineGenerator").Add<MineGenerator>();
			mine.tileMapSerializer.runtimeDb = Obj("RuntimeBrushDatabase").Add<RuntimeBrushDatabase>();
			GameObject prefabs = Obj("Prefabs", null, false);
			MineAssets.Populate(generator, mine, mine.tileMapSerializer.runtimeDb, prefabs);
			generator.tutorialGUI = Obj("TutorialGUI", prefabs);

			var loading = Obj("LoadingCanvas").Add<LoadingSceneManager>();
			loading.loadingText = Label("LoadingText", loading.gameObject);
			return new[] { levelManager, tileSystems.gameObject, mine.gameObject, mine.tileMapSerializer.gameObject, generator.gameObject,
				mine.tileMapSerializer.runtimeDb.gameObject, prefabs, loading.gameObject };
		}

		static GameObject[] LevelScene()
		{
			return new GameObject[0];
		}

		internal static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			if (!active) go.SetActive(false);
			return go;
		}

		internal static Text Label(string name, GameObject parent, string text = "")
		{
			Text label = Obj(name, parent).Add<Text>();
			label.text = text;
			return label;
		}

		internal static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }
	}

	/// Gives every unset field of the scene's project components what Unity's serializer leaves there:
	/// an existing component of that type in the scene or a named child object holding one, an empty
	/// list or array, an empty string, a new serializable object.
	public static class Filler
	{
		public static void Fill(IEnumerable<GameObject> roots)
		{
			var queue = new Queue<(MonoBehaviour, int)>(roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).Select(m => (m, 0)));
			while (queue.Count > 0)
			{
				var (component, depth) = queue.Dequeue();
				if (component.GetType().Assembly != typeof(LevelManager).Assembly) continue;
				foreach (FieldInfo field in Fields(component.GetType()))
				{
					if (field.GetValue(component) != null) continue;
					object value = Default(field, component, depth, queue);
					if (value != null) field.SetValue(component, value);
				}
			}
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
						yield return f;
		}

		static object Default(FieldInfo field, MonoBehaviour owner, int depth, Queue<(MonoBehaviour, int)> queue)
		{
			Type type = field.FieldType;
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (type == typeof(GameObject)) return depth < 3 ? Scenes.Obj(field.Name, owner.gameObject) : null;
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component existing = owner.gameObject.scene.GetRootGameObjects().SelectMany(g => g.GetComponentsInChildren<Component>(true)).FirstOrDefault(type.IsInstanceOfType);
				if (existing != null || type.IsAbstract || depth >= 3) return existing;
				GameObject child = Scenes.Obj(field.Name, owner.gameObject);
				Component added = typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
				if (added is MonoBehaviour mb) queue.Enqueue((mb, depth + 1));
				return added;
			}
			if (!type.IsValueType && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(type);
			return null;
		}
	}
}
