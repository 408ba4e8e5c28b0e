// Stands in for Cartoon FX's CFX_SpawnSystem (Jean Moreno): the effect pool. Here every request
// instantiates the prefab afresh and sets it active (or not) as asked.
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
    {
        if (sourceObj == null)
        {
            Debug.LogError("CFX_SpawnSystem: no prefab given");
            return null;
        }
        var obj = (GameObject)Object.Instantiate(sourceObj, sourceObj.transform.position, sourceObj.transform.rotation);
        obj.SetActive(activateObject);
        return obj;
    }
}
