/*
 * A tutorial trigger zone that shows a tooltip while the player is inside and can give one
 * inventory item on entry. Both tooltips start hidden, and the object is destroyed outside the
 * tutorial level. On each physics step inside the zone it shows the tap tooltip or the regular one
 * based on the HUD's tapControls, optionally only while the jetpack toggle is on, and can force
 * both to show. Leaving the zone hides both.
 */
using UnityEngine;

public class UIToolTip : MonoBehaviour
{
    public GameObject toolTip;
    public GameObject tapToolTip;
    public bool showBothControlsStartup;
    public bool jetpackToggleSpecific;
    public bool showBoth;
    /// <summary>
    /// _NUM_ITEMS means no item, so with this default nothing is given on entry.
    /// </summary>
    public InventoryItem_Enum giveItem = InventoryItem_Enum._NUM_ITEMS;

    void Start ()
    {
        if (toolTip != null)
            toolTip.SetActive(false);

        if (tapToolTip != null)
            tapToolTip.SetActive(false);

        if (!Singleton<LevelManager>.Instance.tutorialLevel)
        {
            Destroy(gameObject);
        }
    }
    
    void Update ()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Runs on every entry, so re-entering the zone adds the item again.
        if (other.gameObject.tag == "Player" && giveItem != InventoryItem_Enum._NUM_ITEMS)
        {
            Singleton<PlayerManager>.Instance.inventory.AddItem(giveItem);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if ((jetpackToggleSpecific && Singleton<PlayerManager>.Instance.controller.characterInput.jetpackToggleOn) || !jetpackToggleSpecific)
            {
                if (Singleton<UIManager_HUD>.Instance.tapControls && tapToolTip != null)
                {
                    tapToolTip.SetActive(true);
                    if (toolTip != null)
                        toolTip.SetActive(false);
                }
                else if (toolTip != null)
                {
                    toolTip.SetActive(true);
                    if (tapToolTip != null)
                        tapToolTip.SetActive(false);
                }

                // Checked after the single-tooltip choice, so when it holds it overrides that
                // choice and both tooltips show.
                if ((showBothControlsStartup && Singleton<UIManager_Tutorial>.Instance.tutControlsPopup.activeSelf) || showBoth)
                {
                    if (tapToolTip != null)
                        tapToolTip.SetActive(true);

                    if (toolTip != null)
                        toolTip.SetActive(true);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (tapToolTip != null)
                tapToolTip.SetActive(false);

            if (toolTip != null)
                toolTip.SetActive(false);
        }
    }
}
