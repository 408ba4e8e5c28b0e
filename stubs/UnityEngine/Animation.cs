// Stand-in for UnityEngine.Animator, Animation and AnimationState (Unity animation): nothing is animated;
// Animator keeps its parameters, Animation its clip states (speed 1, length 1 s until set).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();

		public float feetPivotActive { get; set; }

		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetInteger(string name, int value) { integers[name] = value; }
		public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetTrigger(string name) { triggers.Add(name); }

		/// There is no rig: every bone is the animator's own transform.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return transform; }
	}

	public class AnimationState
	{
		internal AnimationState(string name) { this.name = name; }

		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get; internal set; } = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState state))
					states[name] = state = new AnimationState(name);
				return state;
			}
		}

		public bool isPlaying { get { return false; } }

		/// Nothing runs, so a fade or a play is over at once.
		public void CrossFade(string animation) { _ = this[animation]; }

		public bool Play() { return true; }
	}
}
