// Stands in for EasyTouch Controls (HedgehogTeam)' ETCBase, the base of the on-screen controls.
using UnityEngine;

public class ETCBase : MonoBehaviour
{
    /// <summary>Whether the control answers input.</summary>
    public bool activated { get; set; } = true;

    /// <summary>Whether the control is shown.</summary>
    public bool visible { get; set; } = true;
}
