/// <summary>
/// Five targets numbered 0 to 4: height, distance, pan X, pan Y, pivot.
/// </summary>
public enum TargetEnum
{
    Height,
    Distance,
    PanX,
    PanY,
    Pivot
}
