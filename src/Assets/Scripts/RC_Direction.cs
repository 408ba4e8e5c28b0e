/// <summary>
/// Four directions numbered 0 to 3: up, down, left, right.
/// </summary>
public enum RC_Direction
{
    UP,
    DOWN,
    LEFT,
    RIGHT
}
