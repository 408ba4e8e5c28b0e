// One run of the game: starts the player at IntroScene and carries out the host's commands (README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MarsMinerHost
{
	public class Game
	{
		readonly TextWriter output;

		public Game(TextWriter output)
		{
			this.output = output;
			EngineHost.Reset();
			RestoreStatics();
			ScoreFlash.Messages.Clear();
			SoundManager.Played.Clear();
			ScreenPrinter.legendShown = touching = false;
			if (int.TryParse(Environment.GetEnvironmentVariable("MARSMINER_SEED"), out int seed))
				UnityEngine.Random.InitState(seed);
			EngineHost.SceneBuilder = Scenes.Build;
			UnityEngine.SceneManagement.SceneManager.LoadScene("IntroScene");
			EngineHost.Step();
		}

		static Dictionary<FieldInfo, object> firstStatics;

		/// A new run of the app: the game's static fields get back the values they first had (a cached store
		/// connection, the kept LevelManager, event handlers), when several games run in one process.
		static void RestoreStatics()
		{
			IEnumerable<FieldInfo> fields = typeof(LevelManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly);
			if (firstStatics == null) firstStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
			else foreach (var pair in firstStatics) pair.Key.SetValue(null, pair.Value);
		}

		/// Carries out one command line; false after quit.
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			try
			{
				switch (words[0])
				{
					case "quit": return false;
					case "wait": EngineHost.Run(Number(words, 1)); break;
					case "screen": ScreenPrinter.Print(output); break;
					case "tap": Tap(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null); EngineHost.Step(); break;
					case "swipe":
						EasyTouch.FireSwipeEnd(new Gesture { swipeVector = new Vector2(Number(words, 1), Number(words, 2)) });
						EngineHost.Step();
						break;
					case "stick":
						(Object.FindObjectOfType<UIManager_HUD>() ?? throw new HostError("no HUD")).MovementJoystick.SetAxes(Number(words, 1), Number(words, 2));
						EngineHost.Step();
						break;
					case "touch": Touch(new Vector2(Number(words, 1), Number(words, 2))); EngineHost.Step(); break;
					case "untouch": Touch(null); EngineHost.Step(); break;
					case "press": HudButton(words[1]).Press(); EngineHost.Step(); break;
					case "release": HudButton(words[1]).Release(); EngineHost.Step(); break;
					default: output.WriteLine("error: unknown command '" + words[0] + "'"); break;
				}
			}
			catch (HostError e) { output.WriteLine("error: " + e.Message); }
			catch (IndexOutOfRangeException) { output.WriteLine("error: '" + line.Trim() + "' is missing an argument"); }
			return true;
		}

		static bool touching;

		/// Presses the HUD's touch area (tap controls) at a screen point, or drags the finger there; null lets go.
		static void Touch(Vector2? point)
		{
			UIManager_HUD hud = Object.FindObjectOfType<UIManager_HUD>();
			if (hud == null || !hud.tapControlButton.activeInHierarchy)
			{
				touching = false;
				throw new HostError("no touch area shown (tap controls)");
			}
			var trigger = hud.tapControlButton.GetComponent<UnityEngine.EventSystems.EventTrigger>();
			var data = new UnityEngine.EventSystems.PointerEventData { position = point ?? Vector2.zero };
			if (point == null) trigger.OnPointerUp(data);
			else if (touching) trigger.OnDrag(data);
			else trigger.OnPointerDown(data);
			touching = point != null;
		}

		/// An ETCButton field of UIManager_HUD or PlayerManager.
		static ETCButton HudButton(string field)
		{
			foreach (Type type in new[] { typeof(UIManager_HUD), typeof(PlayerManager) })
			{
				Object owner = Object.FindObjectOfType(type);
				if (owner != null && type.GetField(field)?.GetValue(owner) is ETCButton button) return button;
			}
			throw new HostError("no HUD button '" + field + "'");
		}

		static float Number(string[] words, int index)
		{
			if (!float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
				throw new HostError("'" + words[index] + "' is not a number");
			return value;
		}

		static void Tap(string target, string arg)
		{
			int dot = target.LastIndexOf('.');
			if (dot < 0)
			{
				GameObject go = GameObject.Find(target) ?? throw new HostError("no active object '" + target + "'");
				Button button = go.GetComponent<Button>() ?? throw new HostError("'" + target + "' has no Button");
				button.Press();
				return;
			}
			string typePart = target.Substring(0, dot), methodName = target.Substring(dot + 1);
			int slash = typePart.LastIndexOf('/');
			string objectPath = slash < 0 ? null : typePart.Substring(0, slash);
			string typeName = typePart.Substring(slash + 1);
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t))
				?? throw new HostError("no component type '" + typeName + "'");
			MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == methodName).ToArray();
			if (methods.Length > 0 && !methods.Any(Tappable))
				throw new HostError(typeName + "." + methodName + " is no button's handler: a tap reaches only what the game's buttons call");
			Component component = Object.FindObjectsOfType(type).Cast<Component>()
				.Where(c => !(c is Behaviour b) || b.isActiveAndEnabled)
				.FirstOrDefault(c => objectPath == null || ScreenPrinter.PathOf(c.gameObject).EndsWith(objectPath))
				?? throw new HostError("no active " + typeName + (objectPath == null ? "" : " on '" + objectPath + "'"));
			string[] words = arg == null ? new string[0] : arg.Split(' ');
			MethodInfo method = methods.OrderBy(m => m.GetParameters().Length == words.Length ? 0 : 1)
				.FirstOrDefault(m => Takes(m.GetParameters(), words.Length) || m.GetParameters().Length == 1 && words.Length > 1 && m.GetParameters()[0].ParameterType == typeof(string))
				?? throw new HostError(typeName + " has no public method " + methodName + " taking " + words.Length + " argument(s)");
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 1 && words.Length > 1 ? new object[] { arg }
				: parameters.Select((p, i) => i < words.Length ? ParseArgument(words[i], p.ParameterType) : p.DefaultValue).ToArray();
			try { method.Invoke(component, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		/// What a finger reaches, as the scene's wiring does: the public methods of the game's UI components
		/// (their buttons' handlers) and the handlers that the scenes wire other buttons to.
		static bool Tappable(MethodInfo method)
		{
			string owner = method.DeclaringType.Name;
			return owner.StartsWith("UIManager_") || owner == nameof(UIIntroScene) || Scenes.Wired.Contains(owner + "." + method.Name);
		}

		/// The parameters take that many arguments, the rest having defaults.
		static bool Takes(ParameterInfo[] parameters, int count)
		{
			return parameters.Length >= count && parameters.Skip(count).All(p => p.HasDefaultValue);
		}

		static object ParseArgument(string text, Type type)
		{
			try
			{
				if (type.IsEnum) return Enum.Parse(type, text, true);
				return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			catch (Exception) { throw new HostError("'" + text + "' is not a " + type.Name); }
		}
	}

	class HostError : Exception
	{
		public HostError(string message) : base(message) { }
	}
}
