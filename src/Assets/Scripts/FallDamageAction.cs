/*
 * Four responses to fall damage, numbered from zero with STUN first.
 */
using UnityEngine;

public enum FallDamageAction
{
    STUN,
    SEND_MESSAGE_DIE,
    SEND_MESSAGE_HIT,
    SIMPLE_HEALTH_DAMAGE,
}
