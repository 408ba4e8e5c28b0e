/*
 * Enemies must support a plain kill and kills from below or above.
 */
using UnityEngine;

public interface IEnemy
{
    void Kill();

    void KillFromBelow(float force);

    void KillFromAbove(HitBox other, Collider me);
}
