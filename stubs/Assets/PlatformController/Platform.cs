// Stands in for the JNA Mobile "2D Platform Controller" kit's Platform: a collider the character can ride on
// (the character becomes its child while riding).
using UnityEngine;

public class Platform : MonoBehaviour
{
}
