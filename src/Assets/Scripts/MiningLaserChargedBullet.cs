/*
 * A charged laser projectile that bores through tiles, one per trigger contact, up to a number
 * scaled by its charge. It removes itself with a hit particle once a destruction is refused or its
 * count runs out. OnUnpause restores the velocity captured in Start.
 */
using UnityEngine;
using Rotorz.Tile;

public class MiningLaserChargedBullet : MonoBehaviour
{
    bool dead;
    Vector3 tempVelocity;
    Rigidbody rb;
    public float bulletChargedPercentage;

    // blocks a fully charged shot can penetrate
    const int MAX_BLOCKS = 30;
    int blocksToDestroy;
    // Use this for initialization
    void Start ()
    {
        rb = this.gameObject.GetComponent<Rigidbody>();
        tempVelocity = rb.velocity;
        // bulletChargedPercentage must be set before Start runs; e.g. 0.5 gives floor(30 * 0.5) =
        // 15 tiles, while 0.02 gives 0, so the first contact ends the bullet.
        blocksToDestroy = Mathf.FloorToInt(MAX_BLOCKS * bulletChargedPercentage);
    }
    
    void Update ()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if(!dead)
        {
            TileIndex tileIndex = Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(this.transform.position);
            TileData tileData = Singleton<TileSystemManager>.Instance.MineTileSystem.GetTile(tileIndex);
            if (tileData != null)
            {
                // A refused destruction stops the bullet here; an empty tile neither counts
                // against the limit nor stops it.
                dead = !Singleton<MineManager>.Instance.DestroyTileAtIndex(tileIndex);
                if (!dead)
                    blocksToDestroy--;
            }
        }
        if(dead || blocksToDestroy <= 0)
        {
            Vector3 temp = this.transform.position;
            temp.z = temp.z - 0.5f;
            GameObject impactParticle = CFX_SpawnSystem.GetNextObject(Singleton<MineManager>.Instance.mineLaserHitParticlePrefab);
            impactParticle.transform.position = temp;
            Destroy(this.gameObject);
        }        
    }

    void OnUnpause()
    {
        rb.velocity = tempVelocity;
    }
}
