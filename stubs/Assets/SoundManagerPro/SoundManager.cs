// Stands in for SoundManager Pro (Antitech), the global class SoundManager. There is no sound here:
// LoadFromGroup hands back a clip named after its group, PlaySFX a new AudioSource that is not playing,
// and Mute keeps its flag. The groups played are kept in order (Played), for tests to hear. The enums SoundDuckingSetting and SoundPocketType are the project's own (src/).
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>The callback type of PlaySFX's runOnEndFunction (callers pass null).</summary>
    public delegate void SongCallBack();

    /// <summary>Whether sound effects are muted (last value given to Mute).</summary>
    public static bool IsMuted { get; private set; }

    /// <summary>The groups of the clips played so far.</summary>
    public static readonly System.Collections.Generic.List<string> Played = new System.Collections.Generic.List<string>();

    public static AudioClip LoadFromGroup(string group)
    {
        var clip = new AudioClip();
        clip.name = group;
        return clip;
    }

    public static AudioSource PlaySFX(AudioClip clip, bool looping = false, float delay = 0f,
        float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3),
        SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck,
        float duckVolume = 0f, float duckPitch = 1f)
    {
        Played.Add(clip.name);
        return new AudioSource();
    }

    public static void Mute(bool toggle)
    {
        IsMuted = toggle;
    }
}
