// Stand-in for UnityEngine.ParticleSystem (Unity particles): no particles; it keeps whether it plays.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;

		public struct EmissionModule { }

		public bool isPlaying { get { return playing; } }

		public void Play(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) ps.playing = true; }

		public void Stop(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) ps.playing = false; }

		ParticleSystem[] Systems(bool withChildren)
		{
			if (!withChildren || gameObject == null) return new[] { this };
			ParticleSystem[] found = GetComponentsInChildren<ParticleSystem>(true);
			return found.Length > 0 ? found : new[] { this };
		}
	}
}
