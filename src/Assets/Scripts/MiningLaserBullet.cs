/*
 * A laser projectile that, on its first trigger contact, has the mine manager destroy the tile
 * closest to its position. It then spawns a pooled hit particle 0.5 units lower on z and destroys
 * itself. OnUnpause restores the velocity captured in Start.
 */
using UnityEngine;

public class MiningLaserBullet : MonoBehaviour
{
    bool dead;
    Vector3 tempVelocity;
    Rigidbody rb;
    // Use this for initialization
    void Start ()
    {
        rb = this.gameObject.GetComponent<Rigidbody>();
        tempVelocity = rb.velocity;
    }
    
    void Update ()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (!dead)
            Singleton<MineManager>.Instance.DestroyTileAtIndex(Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(this.transform.position));
        dead = true;
        Vector3 temp = this.transform.position;
        temp.z = temp.z - 0.5f;
        GameObject impactParticle = CFX_SpawnSystem.GetNextObject(Singleton<MineManager>.Instance.mineLaserHitParticlePrefab);
        impactParticle.transform.position = temp;
        Destroy(this.gameObject);
    }

    void OnUnpause()
    {
        rb.velocity = tempVelocity;
    }
}
