// Stand-in for small UnityEngine utilities: Random, Debug, LayerMask, Screen, the inspector attributes
// and the enums RuntimePlatform and HumanBodyBones. (Space is in Core/Transform.cs.)
using System;

namespace UnityEngine
{
	/// One generator for the game, seeded from MARSMINER_SEED when that is set to an int, else from the clock.
	public static class Random
	{
		static System.Random rng = new System.Random(InitialSeed());

		static int InitialSeed()
		{
			string text = Environment.GetEnvironmentVariable("MARSMINER_SEED");
			return int.TryParse(text, out int seed) ? seed : Environment.TickCount;
		}

		public static void InitState(int seed) { rng = new System.Random(seed); }

		/// 0..1, both ends included.
		public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }

		/// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// min included, max excluded; min when they are equal; when max < min, from max (excluded) to min.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return rng.Next(min, max);
			return (int)(min - rng.NextInt64((long)min - max));
		}
	}

	/// The log goes to standard error, so that standard output stays the screen.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public struct LayerMask
	{
		// Unity's built-in layers, then the layers the scripts name, from 8 on.
		static readonly string[] names = BuildNames();

		static string[] BuildNames()
		{
			var n = new string[32];
			n[0] = "Default";
			n[1] = "TransparentFX";
			n[2] = "Ignore Raycast";
			n[4] = "Water";
			n[5] = "UI";
			string[] game = { "Climable", "ElevatorRange", "Ladder", "Ore", "OtherPhysics", "Player", "Support" };
			for (int i = 0; i < game.Length; i++) n[8 + i] = game[i];
			return n;
		}

		public int value { get; set; }

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static int NameToLayer(string layerName)
		{
			if (layerName == null) return -1;
			return Array.IndexOf(names, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public string componentMenu { get; }
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
	}

	/// Unity's values for the platforms.
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
	}

	public enum HumanBodyBones
	{
		Hips = 0,
		LeftUpperLeg = 1,
		RightUpperLeg = 2,
		LeftLowerLeg = 3,
		RightLowerLeg = 4,
		LeftFoot = 5,
		RightFoot = 6,
		Spine = 7,
		Chest = 8,
		Neck = 9,
		Head = 10,
	}
}
