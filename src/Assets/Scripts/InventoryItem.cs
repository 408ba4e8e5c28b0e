/*
 * Serializable record of one inventory entry: its name, count, price, item type and save string.
 * The full constructor copies all five values; the parameterless one leaves strings empty, numbers
 * at zero and the type as Equipment.
 */
using UnityEngine;

[System.Serializable]
public class InventoryItem
{
    public InventoryItem(string _nameString, int _num, int _price, ItemType_Enum _itemType, string _saveString)
    {
        this.nameString = _nameString;
        this.num = _num;
        this.price = _price;
        this.itemType = _itemType;
        this.saveString = _saveString;
    }
    public InventoryItem()
    {
        this.nameString = string.Empty;
        this.num = 0;
        this.price = 0;
        this.itemType = ItemType_Enum.Equipment;
        this.saveString = string.Empty;
    }
    public string nameString { get; set; }
    public int num { get; set; }
    public int price { get; set; }
    public ItemType_Enum itemType { get; set; }
    public string saveString { get; set; }
}
