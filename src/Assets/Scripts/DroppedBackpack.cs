using UnityEngine;
using System.Collections.Generic;

public class DroppedBackpack : MonoBehaviour {

    public List<TileOre_ENUM> backpackList = new List<TileOre_ENUM>();
    bool collected;

    // The caller clears its own list right after, so keep a copy
    public void CopyToDroppedBackpack(List<TileOre_ENUM> list)
    {
        this.backpackList = new List<TileOre_ENUM>(list);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !Singleton<PlayerManager>.Instance.playerDead && !collected)
        {
            collected = true;
            foreach (TileOre_ENUM ore in this.backpackList)
            {
                Singleton<PlayerManager>.Instance.backpack.AddToBackpack(ore, true, true);
            }
            Singleton<MineManager>.Instance.droppedBackpackLocationList.Remove(this.gameObject);
            Destroy(this.gameObject);
        }
    }
}
