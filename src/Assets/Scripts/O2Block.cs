/*
 * An oxygen station trigger: when the player enters, it refills the O2 tank, plays a refill sound
 * and, outside tutorial and challenge levels, shows the save button, which it hides again on exit.
 */
using UnityEngine;

public class O2Block : MonoBehaviour
{
    /// <summary>
    /// Blocks repeat refills from further enter events until an exit clears it.
    /// </summary>
    bool playerInside;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !playerInside)
        {
            playerInside = true;
            if(!Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel)
                Singleton<UIManager_HUD>.Instance.ShowSaveButton();
            Singleton<PlayerManager>.Instance.o2Tank.RefillO2Tank();
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("O2Refill"), false, 0f, float.MaxValue, float.MaxValue, new Vector3());

        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel)
                Singleton<UIManager_HUD>.Instance.HideSaveButton();
            playerInside = false;
        }
    }
}
