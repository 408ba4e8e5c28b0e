// Builds the game's scenes in code, as the Unity scene files held them: the project's components on
// GameObjects with their inspector fields set. Unity scene files are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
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
				case "IntroScene": roots.Add(Obj("IntroCanvas").Add<UIIntroScene>().gameObject); roots.Add(Obj("Ads").Add<UnityAdsInitializer>().gameObject); break;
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
			// the menu's buttons, as I2's SetLanguage on each: the language is set, then the menu closes
			foreach (string name in new[] { "English", "German", "Italian", "Spanish", "French" })
				Obj(name, language.LanguageMenu).Add<Button>().onClick.AddListener(() => { I2.Loc.LocalizationManager.CurrentLanguage = name; language.HideLanguageMenu(); });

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
			generator.tutorialLevelPrefabs = TutorialMine.Prefabs(prefabs);

			var loading = Obj("LoadingCanvas").Add<LoadingSceneManager>();
			loading.loadingText = Label("LoadingText", loading.gameObject);
			return new[] { levelManager, tileSystems.gameObject, mine.gameObject, mine.tileMapSerializer.gameObject, generator.gameObject,
				mine.tileMapSerializer.runtimeDb.gameObject, prefabs, loading.gameObject };
		}

		/// The handlers that the scenes' buttons are wired to through Wire (MineAssets.InventoryParts, the shop's
		/// restore button); a tap reaches these beside the UI managers' public methods.
		public static readonly HashSet<string> Wired = new HashSet<string>();

		/// A Button on the object whose click calls the handler, which a tap may then call too.
		internal static void Wire(GameObject go, UnityEngine.Events.UnityAction handler)
		{
			go.Add<Button>().onClick.AddListener(handler);
			Wired.Add(handler.Method.DeclaringType.Name + "." + handler.Method.Name);
		}

		static GameObject[] LevelScene()
		{
			GameObject prefabs = Obj("LevelPrefabs", null, false);
			var hud = Obj("HUD").Add<UIManager_HUD>();
			Label("BackpackText", hud.backpackHUD = Obj("backpackHUD", hud.gameObject));
			Label("MoneyText", hud.moneyHUD = Obj("moneyHUD", hud.gameObject));
			Obj("O2Bar", hud.o2HUD = Obj("o2HUD", hud.gameObject)).Add<Scrollbar>();
			Obj("FuelBar", hud.fuelHUD = Obj("fuelHUD", hud.gameObject)).Add<Scrollbar>();
			hud.rewardPopup = Obj("rewardPopup", hud.gameObject, false);
			foreach (string hidden in new[] { "AutoMineX", "JetpackOn", "PauseButtonImg2", "TeleportSurfaceButton", "TeleportNodeButton", "StoreButton",
				"SaveButton", "LaunchButton", "OpenButton", "rewardButton", "tapControlButton" })
				typeof(UIManager_HUD).GetField(hidden).SetValue(hud, Obj(hidden, hud.gameObject, false));

			// in Start the backpack empties itself before PlayerManager loads a saved game, and the tanks read
			// their saved contents after it has loaded their upgrade levels
			GameObject playerObject = Obj("PlayerManager");
			playerObject.Add<PlayerBackpack>();
			var player = playerObject.Add<PlayerManager>();
			foreach (Type part in new[] { typeof(PlayerInventory), typeof(PlayerUpgrades), typeof(PlayerO2Tank), typeof(PlayerFuelTank),
				typeof(PlayerFlashlight), typeof(PlayerPrecision), typeof(PlayerStrength), typeof(MoneyMulitplier), typeof(EnergyDrinkEffect) })
				playerObject.AddComponent(part);
			player.GetComponent<PlayerBackpack>().droppedBagPrefab = MineManager.Instance.droppedBagPrefab;
			player.JumpButton = hud.JumpButton = Obj("JumpButton", hud.gameObject).Add<ETCButton>();
			player.JetpackButton = hud.JetpackButton = Obj("JetpackButton", hud.gameObject).Add<ETCButton>();
			player.MiningLaserButton = hud.MiningLaserButton = Obj("MiningLaserButton", hud.gameObject).Add<ETCButton>();
			hud.ElevatorUpButton = Obj("ElevatorUpButton", hud.gameObject).Add<ETCButton>();
			hud.ElevatorDownButton = Obj("ElevatorDownButton", hud.gameObject).Add<ETCButton>();
			foreach (ETCButton bought in new[] { hud.JumpButton, hud.JetpackButton, hud.MiningLaserButton, hud.ElevatorUpButton, hud.ElevatorDownButton })
				bought.activated = bought.visible = false;

			GameObject character = player.characterGO = Obj("Miner");
			character.tag = "Player";
			character.layer = LayerMask.NameToLayer("Player");
			character.Add<BoxCollider>().isTrigger = true;
			character.Add<RaycastCharacterController>();
			var touch = character.Add<CharacterTouchControls>();
			// the touch area's event trigger (tap controls): down and drag steer the miner, up stops him
			var trigger = hud.tapControlButton.Add<EventTrigger>();
			foreach (var (id, call) in new (EventTriggerType, UnityEngine.Events.UnityAction<BaseEventData>)[] {
				(EventTriggerType.PointerDown, touch.PointerDown), (EventTriggerType.Drag, touch.Drag), (EventTriggerType.PointerUp, data => touch.PointerUp()) })
			{
				var entry = new EventTrigger.Entry { eventID = id };
				entry.callback.AddListener(call);
				trigger.triggers.Add(entry);
			}
			character.Add<SimpleHealth>();
			character.Add<DigController>();
			Obj("Jetpack", character).Add<ParticleSystem>().gameObject.Add<JetpackParticle>();
			GameObject model = player.characterModelGO = Obj("Model", character);
			var animator = model.Add<PlayerMecanimAnimator>();
			animator.controller = character.GetComponent<RaycastCharacterController>();
			animator.animator = model.Add<Animator>();
			animator.root = Obj("Ragdoll", model);
			animator.root.Add<Rigidbody>().isKinematic = true;
			var body = animator.root.Add<BoxCollider>();
			body.center = new Vector3(0, 0.3f, 0);
			body.size = new Vector3(0.5f, 0.5f, 0.5f);
			body.enabled = false;
			animator.root.layer = LayerMask.NameToLayer("OtherPhysics");
			animator.root.Add<RagdollControl>().forceMultiplier = 1000f;
			player.parachuteGO = Obj("Parachute", model, false);
			player.parachuteGO.Add<Animation>();
			player.characterMesh = Obj("CharacterMesh", model).Add<SkinnedMeshRenderer>();
			player.backpackMesh = Obj("BackpackMesh", model).Add<MeshRenderer>();
			player.characterSkins = Materials("");
			player.characterSkinsBackpack = Materials("Backpack");
			player.characterMesh.material = player.characterSkins[0];
			player.backpackMesh.material = player.characterSkinsBackpack[0];
			player.characterSkinAccessories = new GameObject[(int)CharacterSkin_ENUM.Num_Skins];
			foreach (string tool in new[] { "pickaxeLeft", "pickaxeRight", "pickaxeBack" })
			{
				GameObject holder = Obj(tool + "GO", model, tool == "pickaxeBack");
				typeof(PlayerManager).GetField(tool + "GO").SetValue(player, holder);
				typeof(PlayerManager).GetField(tool + "Upgrade").SetValue(player, new[] { "Iron", "Stone", "Zirconia" }.Select(n => Obj(n + "Pickaxe", holder, n == "Iron")).ToArray());
			}
			player.mineLaserLeftGO = Obj("mineLaserLeftGO", character, false);
			player.mineLaserLeftGO.transform.localPosition = new Vector3(-0.45f, 0.45f, 0);
			player.mineLaserRightGO = Obj("mineLaserRightGO", character, false);
			player.mineLaserRightGO.transform.localPosition = new Vector3(0.45f, 0.45f, 0);
			player.helmetSpikeGO = Obj("helmetSpikeGO", model, false);
			player.normalBulletPrefab = Bullet<MiningLaserBullet>("NormalBullet", prefabs);
			player.largeBulletPrefab = Bullet<MiningLaserChargedBullet>("LargeBullet", prefabs);
			player.largeBulletParticlePrefab = Obj("LargeBulletParticle", prefabs);

			var shop = Obj("Shop").Add<UIManager_Shop>();
			shop.IAP_Manager = shop.gameObject.Add<Purchaser>();
			shop.shopWindow = Obj("shopWindow", shop.gameObject, false);
			shop.shopButton = Obj("shopButton", shop.gameObject, false);
			shop.creditShopWindow = Obj("creditShopWindow", shop.gameObject, false);
			Filler.Under[shop] = Filler.Under[shop.IAP_Manager] = shop.shopWindow;
			Wire(Obj("RestoreButton", shop.shopWindow), shop.IAP_Manager.RestorePurchases);
			var pips = new Dictionary<string, int> { { "Backpack", (int)BackpackLevel_ENUM._MaxLevel }, { "Flashlight", (int)FlashlightLevel_ENUM._MaxLevel },
				{ "O2Tank", (int)O2TankLevel_ENUM._MaxLevel }, { "FuelTank", (int)FuelTankLevel_ENUM._MaxLevel }, { "Strength", (int)StrengthLevel_ENUM._MaxLevel },
				{ "Precision", (int)PrecisionLevel_ENUM._MaxLevel }, { "Jump", 1 }, { "Pickaxe", 1 }, { "MineLaser", 0 } };
			foreach (var pip in pips)
				typeof(UIManager_Shop).GetField(pip.Key + "UpgradeProgress").SetValue(shop, Enumerable.Range(0, pip.Value + 1).Select(i => Obj(pip.Key + "Pip" + i, shop.shopWindow, false)).ToArray());

			var inventory = Obj("UIManager_Inventory").Add<UIManager_Inventory>();
			inventory.inventoryBkg = (RectTransform)new GameObject("inventoryBkg", typeof(RectTransform)).transform;
			inventory.inventoryBkg.SetParent(inventory.transform, false);
			inventory.inventoryBkg.anchoredPosition = new Vector2(0, 200);
			Filler.Under[inventory] = inventory.inventoryBkg.gameObject;
			var ragdollLabel = Obj("UIRagdollDistLabelUpdate").Add<UIRagdollDistLabelUpdate>();
			ragdollLabel.titleTextGO = Obj("titleTextGO", ragdollLabel.gameObject, false);
			Filler.Under[ragdollLabel] = ragdollLabel.titleTextGO;

			var stats = Obj("UIManager_Stats").Add<UIManager_Stats>();
			stats.statsWindow = Obj("statsWindow", stats.gameObject, false);
			Filler.Under[stats] = stats.statsWindow;

			var popUp = Obj("UIManager_PopUp").Add<UIManager_PopUp>();
			popUp.popUpText = Label("popUpText", popUp.popUpWindow = Obj("popUpWindow", popUp.gameObject, false));
			popUp.infoPopUpText = Label("infoPopUpText", popUp.infoPopUpWindow = Obj("infoPopUpWindow", popUp.gameObject, false));
			shop.IAP_Manager.UnlockPopUpPriceText = Label("UnlockPopUpPriceText", popUp.unlockPopUpWindow = Obj("unlockPopUpWindow", popUp.gameObject, false));

			var camera = Obj("Main Camera").Add<CameraFollow2D>();
			camera.target = character.transform;
			hud.MapButton = Obj("MapButton", hud.gameObject).Add<ETCButton>();
			hud.MapButton.onDown += camera.ToggleMapMode;
			MineAssets.InventoryParts(hud, player.GetComponent<PlayerInventory>(), prefabs);
			var roots = new List<GameObject> { prefabs, hud.gameObject, player.gameObject, character, shop.gameObject, inventory.gameObject, ragdollLabel.gameObject, stats.gameObject, popUp.gameObject, camera.gameObject };
			var tutorial = Obj("UIManager_Tutorial").Add<UIManager_Tutorial>();
			tutorial.tutWorldSpaceCanvas = Obj("tutWorldSpaceCanvas", tutorial.gameObject);
			roots.Add(tutorial.gameObject);
			if (LevelManager.Instance.tutorialLevel) roots.Add(TutorialMine.Zones(tutorial.tutWorldSpaceCanvas));
			foreach (Type manager in new[] { typeof(UIDepthLabelUpdate), typeof(BatchManager), typeof(EventSystem) })
				roots.Add(Obj(manager.Name).AddComponent(manager).gameObject);
			return roots.ToArray();
		}

		/// A laser bullet prefab: the bullet's script, a Rigidbody that flies without gravity and a small trigger
		/// (the bullets act on the tile under their centre as they touch it).
		static GameObject Bullet<T>(string name, GameObject prefabs) where T : Component
		{
			GameObject bullet = Obj(name, prefabs);
			bullet.Add<T>();
			bullet.Add<Rigidbody>().useGravity = false;
			var box = bullet.Add<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(0.02f, 0.02f, 1f);
			return bullet;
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
	/// the scene's script of that type or a named child object holding the component, an empty
	/// list or array, an empty string, a new serializable object.
	public static class Filler
	{
		/// Where the filled children of a component go, when not on its own object (a window's contents).
		public static readonly Dictionary<MonoBehaviour, GameObject> Under = new Dictionary<MonoBehaviour, GameObject>();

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
			Under.Clear();
		}

		/// Windows and popups (freeCreditsPopUpAd too) start hidden.
		static bool StartsHidden(string name)
		{
			return name.EndsWith("Window") || name.Contains("PopUp") || name.Contains("Popup");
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
			GameObject parent = Under.TryGetValue(owner, out GameObject under) ? under : owner.gameObject;
			if (type == typeof(GameObject)) return depth < 3 ? Scenes.Obj(field.Name, parent, !StartsHidden(field.Name)) : null;
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (typeof(Transform).IsAssignableFrom(type))
				{
					var own = new GameObject(field.Name, type);
					own.transform.SetParent(parent.transform, false);
					return own.transform;
				}
				// a script (a manager, the controller) is the scene's one; a widget or engine part is the field's own
				Component existing = type.Assembly != typeof(LevelManager).Assembly || typeof(ETCBase).IsAssignableFrom(type) ? null
					: owner.gameObject.scene.GetRootGameObjects().SelectMany(g => g.GetComponentsInChildren<Component>(true)).FirstOrDefault(type.IsInstanceOfType);
				if (existing != null || type.IsAbstract || depth >= 3) return existing;
				GameObject child = Scenes.Obj(field.Name, parent);
				Component added = child.AddComponent(type);
				if (added is MonoBehaviour mb) queue.Enqueue((mb, depth + 1));
				return added;
			}
			if (!type.IsValueType && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(type);
			return null;
		}
	}
}
