/*
 * Controls the player's flashlight overlay image and the fog it clears. The upgrade level sets a
 * light size, an overlay scale and a fog reveal radius. Start, UpgradeFlashlight and
 * SetFlashlightUpgradeLevel recompute all three, but only an upgrade immediately reveals fog
 * around the player. FlashlightSetActive fades the image's alpha while a coroutine scales it
 * between the overlay size and a wide 150 scale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerFlashlight : MonoBehaviour {

    public Image flashlightImg;
    public FlashlightLevel_ENUM currFlashlightLevel;
    const float FLASHLIGHT_STARTING_SIZE = 12.0f;
    const float FLASHLIGHT_UPGRADE_SIZE_INCREMENT = 4.0f;
    public float currFlashlightSize = FLASHLIGHT_STARTING_SIZE;
    public float currFlashlightOverlaySize = FLASHLIGHT_STARTING_SIZE;
    /// <summary>
    /// Tiles of fog revealed around the player; the value stays 1 until Start derives it from the
    /// level.
    /// </summary>
    public int currFlashlightFogRadius = 1;

    // Use this for initialization
    void Start ()
    {
        this.currFlashlightSize = GetFlashlightSizeFromLevel(currFlashlightLevel);
        this.currFlashlightOverlaySize = GetFlashlightOverlaySizeFromLevel(currFlashlightLevel);
        this.currFlashlightFogRadius = GetFlashlightFogRadiusFromLevel(currFlashlightLevel);
        this.flashlightImg.transform.localScale = new Vector3(currFlashlightOverlaySize, currFlashlightOverlaySize, .0f);
    }

    // Update is called once per frame
    void Update ()
    {

    }

    public bool CanUpgradeFlashlight()
    {
        if (this.currFlashlightLevel == FlashlightLevel_ENUM._MaxLevel)
        {
            return false;
        }
        return true;
    }

    public bool UpgradeFlashlight()
    {
        if (CanUpgradeFlashlight())
        {
            this.currFlashlightLevel++;
            this.currFlashlightSize = GetFlashlightSizeFromLevel(currFlashlightLevel);
            this.currFlashlightOverlaySize = GetFlashlightOverlaySizeFromLevel(currFlashlightLevel);
            this.flashlightImg.transform.localScale = new Vector3(currFlashlightOverlaySize, currFlashlightOverlaySize, .0f);
            this.currFlashlightFogRadius = GetFlashlightFogRadiusFromLevel(currFlashlightLevel);
            // Fog is revealed right away with the new radius, so the wider area clears at the
            // player's current position.
            Singleton<MineManager>.Instance.RevealFogAtPosition(Singleton<PlayerManager>.Instance.GetPlayerWorldPos(), currFlashlightFogRadius);
            Debug.Log("Upgraded Flashlight to " + this.currFlashlightLevel.ToString());
            return true;
        }
        Debug.Log("Cannot Upgrade Flashlight");
        return false;
    }

    public float GetFlashlightSizeFromLevel(FlashlightLevel_ENUM level)
    {
        // E.g. level value 3 gives 12 + 3 * 4 = 24; the overlay size below uses the same formula.
        return FLASHLIGHT_STARTING_SIZE + ((int)level * FLASHLIGHT_UPGRADE_SIZE_INCREMENT);
    }

    public float GetFlashlightOverlaySizeFromLevel(FlashlightLevel_ENUM level)
    {
        return FLASHLIGHT_STARTING_SIZE + ((int)level * FLASHLIGHT_UPGRADE_SIZE_INCREMENT);
    }

    public int GetFlashlightFogRadiusFromLevel(FlashlightLevel_ENUM level)
    {
        int fogRadius = 1;
        // Levels 1-3 reveal radius 1, levels 4-7 radius 2, and levels 8, 9 and max radius 3; any
        // level not listed keeps the default of 1.
        switch (level)
        {
            case FlashlightLevel_ENUM.Level1:
            case FlashlightLevel_ENUM.Level2:
            case FlashlightLevel_ENUM.Level3:
                fogRadius = 1;
                break;
            case FlashlightLevel_ENUM.Level4:
            case FlashlightLevel_ENUM.Level5:
            case FlashlightLevel_ENUM.Level6:
            case FlashlightLevel_ENUM.Level7:
                fogRadius = 2;
                break;
            case FlashlightLevel_ENUM.Level8:
            case FlashlightLevel_ENUM.Level9:
            case FlashlightLevel_ENUM._MaxLevel:
                fogRadius = 3;
                break;
        }
        return fogRadius;
    }

    public void SetFlashlightUpgradeLevel(FlashlightLevel_ENUM level)
    {
        this.currFlashlightLevel = level;
        this.currFlashlightSize = GetFlashlightSizeFromLevel(currFlashlightLevel);
        this.currFlashlightOverlaySize = GetFlashlightOverlaySizeFromLevel(currFlashlightLevel);
        this.flashlightImg.transform.localScale = new Vector3(currFlashlightOverlaySize, currFlashlightOverlaySize, .0f);
        this.currFlashlightFogRadius = GetFlashlightFogRadiusFromLevel(currFlashlightLevel);
    }

    public void FlashlightSetActive(bool flashlightOn, float fadeTime)
    {
        // Off fades alpha to 0 and grows the image to 150; on fades alpha to 1 and shrinks the
        // image back to the overlay size, both over fadeTime.
        this.flashlightImg.CrossFadeAlpha((flashlightOn) ? 1.0f : 0.0f, fadeTime, false);
        StartCoroutine(this.ScaleOverTime(flashlightOn, fadeTime));
    }

    IEnumerator ScaleOverTime(bool flashlightOn, float time)
    {
        float scaleEnd = (flashlightOn) ? this.currFlashlightOverlaySize : 150.0f ;
        // Starts from whatever scale the image has now, so a fade begun midway continues from
        // there.
        Vector3 originalScale = flashlightImg.transform.localScale;
        Vector3 destinationScale = new Vector3(scaleEnd, scaleEnd, .0f);

        float currentTime = 0.0f;
        // The do-while runs the body at least once, and the final assignment snaps to the target,
        // since the last lerp step usually stops short of it.
        do
        {
            flashlightImg.transform.localScale = Vector3.Lerp(originalScale, destinationScale, currentTime / time);
            currentTime += Time.deltaTime;
            yield return null;
        } while (currentTime <= time);
        flashlightImg.transform.localScale = destinationScale;
    }
}
