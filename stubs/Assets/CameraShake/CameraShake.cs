// Stands in for Thinksquirrel's Camera Shake (namespace Thinksquirrel.Utilities). No camera shakes here;
// ShakeAll only logs.
using UnityEngine;

namespace Thinksquirrel.Utilities
{
    public class CameraShake : MonoBehaviour
    {
        public enum ShakeType
        {
            CameraMatrix,
            LocalPosition
        }

        public static void ShakeAll(ShakeType shakeType, int numberOfShakes, Vector3 shakeAmount,
            Vector3 rotationAmount, float distance, float speed, float decay, float uiShakeModifier,
            bool multiplyByTimeScale)
        {
            Debug.Log("CameraShake: " + shakeType + " x" + numberOfShakes);
        }
    }
}
