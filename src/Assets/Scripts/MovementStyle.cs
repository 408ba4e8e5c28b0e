/*
 * Three movement styles: physics-like, digital, and digital with slide.
 */
using UnityEngine;

public enum MovementStyle
{
    PHYSICS_LIKE,
    DIGITAL,
    DIGITAL_WITH_SLIDE
}
