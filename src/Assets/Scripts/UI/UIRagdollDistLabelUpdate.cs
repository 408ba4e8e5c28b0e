/*
 * Shows the ragdoll distance label while the ragdoll is on and past activationThreshold,
 * refreshing it every frame with a localized unit. Once that no longer holds, one coroutine hides
 * the title after two seconds and resets the text to zero.
 */
using UnityEngine;
using System.Collections;

public class UIRagdollDistLabelUpdate : MonoBehaviour
{
    public GameObject titleTextGO;
    public UnityEngine.UI.Text valueText;
    public PlayerMecanimAnimator playerAnimator;
    public float activationThreshold;
    bool isDeactivating;

    void Start ()
    {
        
    }
    
    void Update ()
    {
        if (playerAnimator.ragdollEnabled && playerAnimator.distanceTravelled > activationThreshold)
        {
            titleTextGO.SetActive(true);
            valueText.text = playerAnimator.distanceTravelled.ToString("F2") + " " + I2.Loc.ScriptLocalization.Get("Game/METERS");
            isDeactivating = false;
        }
        else if (!isDeactivating)
        {
            isDeactivating = true;
            StartCoroutine(WaitThenDisableText());
        }
    }

    IEnumerator WaitThenDisableText()
    {
        yield return new WaitForSeconds(2.0f);
        titleTextGO.SetActive(false);
        valueText.text = "0.0 " + I2.Loc.ScriptLocalization.Get("Game/METERS");
    }
}
