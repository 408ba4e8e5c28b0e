// Stand-in for UnityEngine.AudioSource and AudioClip (Unity audio): no sound is made. A source made with
// `new` (as the SoundManager stand-in returns them) works without a GameObject.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		/// Nothing plays a clip out here, so a source counts as playing from Play until Stop.
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
}
