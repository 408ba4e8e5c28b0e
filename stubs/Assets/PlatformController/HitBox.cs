// Stands in for the JNA Mobile "2D Platform Controller" kit's HitBox: a box that hits enemies (only named
// by the project's IEnemy).
using UnityEngine;

public class HitBox : MonoBehaviour
{
}
