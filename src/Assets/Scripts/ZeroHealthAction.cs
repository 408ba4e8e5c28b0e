/*
 * Zero-health responses: reload the scene (0), send a died message (1), respawn (2).
 */
using UnityEngine;

public enum ZeroHealthAction
{
    RELOAD_SCENE = 0,
    SEND_MESSAGE_DIED = 1,
    RESPAWN = 2
}
