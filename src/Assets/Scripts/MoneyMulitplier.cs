/*
 * Shows a "2" multiplier label only while the player's inventory owns a CreditDoubler, and hides
 * it otherwise; it runs at Start and is public so other code can re-evaluate it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyMulitplier : Singleton<MoneyMulitplier>
{
    public Text multiplierText;

    // Use this for initialization
    void Start ()
    {
        ShowMultiplierGUI();
    }

    public void ShowMultiplierGUI()
    {
        if(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.CreditDoubler))
        {
            multiplierText.text = "2";
            multiplierText.gameObject.SetActive(true);
        }
        else
        {
            multiplierText.gameObject.SetActive(false);
        }        
    }
}
