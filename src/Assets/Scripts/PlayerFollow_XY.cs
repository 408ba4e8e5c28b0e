/*
 * Each LateUpdate, moves this object to the followed transform's x and y plus offsets, with z
 * fixed at z_offset. LateUpdate runs after the Update calls, so it picks up that frame's movement.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerFollow_XY : MonoBehaviour {

    public Transform transformToFollow;
    public float x_offset;
    public float y_offset;
    public float z_offset = 5;
    public CanvasRenderer flashlightRenderer;


    Vector3 position;

    // Use this for initialization
    void Start ()
    {
    }
	
    // Update after frame
    void LateUpdate ()
    {
        position = transformToFollow.position;
        position.x += x_offset;
        position.y += y_offset;
        position.z = z_offset;
        this.transform.position = position;
    }
}
