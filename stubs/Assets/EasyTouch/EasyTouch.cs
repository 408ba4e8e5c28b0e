// Stands in for EasyTouch (HedgehogTeam), namespace HedgehogTeam.EasyTouch: the touch gesture events.
// There is no touch screen here: the host reports a finished swipe through FireSwipeEnd.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public delegate void SwipeEndHandler(Gesture gesture);

        public static event SwipeEndHandler On_SwipeEnd;

        /// <summary>Raises On_SwipeEnd, as EasyTouch does when a swipe ends (called by the host).</summary>
        public static void FireSwipeEnd(Gesture gesture)
        {
            On_SwipeEnd?.Invoke(gesture);
        }
    }

    /// <summary>What EasyTouch reports of a gesture.</summary>
    public class Gesture
    {
        public Vector2 swipeVector;
    }
}
