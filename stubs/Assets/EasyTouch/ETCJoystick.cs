// Stands in for EasyTouch Controls (HedgehogTeam)' ETCJoystick and ETCAxis: the on-screen joystick and its
// axes. There is no touch screen: the host moves the stick with SetAxes (-1..1 each; 0,0 lets go). An axis
// that is not enabled, or a joystick that is not activated, reads 0.
using UnityEngine;

/// <summary>One axis of a joystick.</summary>
public class ETCAxis
{
    public bool enable = true;

    public float axisValue;
}

public class ETCJoystick : ETCBase
{
    public ETCAxis axisX = new ETCAxis();

    public ETCAxis axisY = new ETCAxis();

    /// <summary>Raised when the stick moves, with its axis values.</summary>
    public event System.Action<Vector2> onMove;

    /// <summary>Raised when the stick is let go.</summary>
    public event System.Action onMoveEnd;

    private bool moving;

    public void SetAxes(float x, float y)
    {
        x = System.Math.Clamp(x, -1f, 1f);
        y = System.Math.Clamp(y, -1f, 1f);
        axisX.axisValue = activated && axisX.enable ? x : 0f;
        axisY.axisValue = activated && axisY.enable ? y : 0f;

        if (axisX.axisValue != 0f || axisY.axisValue != 0f)
        {
            moving = true;
            onMove?.Invoke(new Vector2(axisX.axisValue, axisY.axisValue));
        }
        else if (moving)
        {
            moving = false;
            onMoveEnd?.Invoke();
        }
    }
}
