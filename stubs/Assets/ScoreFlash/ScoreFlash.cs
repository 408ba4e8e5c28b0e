// Stands in for ScoreFlash (narayana games): the on-screen score/message flasher. PushLocal keeps each
// message in ScoreFlash.Messages (the host prints them on the screen) and logs it.
using System.Collections.Generic;
using UnityEngine;

public class ScoreFlash : MonoBehaviour
{
    /// <summary>Every message pushed so far, oldest first.</summary>
    public static List<string> Messages = new List<string>();

    // An instance method, as in ScoreFlash: the game calls it on MineManager.scoreFlash.
    public void PushLocal(object msg)
    {
        string text = msg == null ? string.Empty : msg.ToString();
        Messages.Add(text);
        Debug.Log("ScoreFlash: " + text);
    }
}
