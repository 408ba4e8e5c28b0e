// Stands in for ScoreFlash's ScoreFlashFollow3D (makes flashes follow a 3D object); nothing to do here.
using UnityEngine;

public class ScoreFlashFollow3D : MonoBehaviour
{
}
