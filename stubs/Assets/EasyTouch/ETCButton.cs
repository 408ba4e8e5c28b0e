// Stands in for EasyTouch Controls (HedgehogTeam)' ETCButton, an on-screen button. There is no touch screen:
// the host presses and releases it (Press/Release); whoever reads it looks at `pressed` or listens to
// onDown/onUp. A button that is not activated ignores presses.
using UnityEngine;

public class ETCButton : ETCBase
{
    /// <summary>Whether the button is held down.</summary>
    public bool pressed { get; private set; }

    /// <summary>Raised when the button goes down.</summary>
    public event System.Action onDown;

    /// <summary>Raised when the button comes up.</summary>
    public event System.Action onUp;

    public void Press()
    {
        if (!activated || pressed)
            return;
        pressed = true;
        onDown?.Invoke();
    }

    public void Release()
    {
        if (!pressed)
            return;
        pressed = false;
        onUp?.Invoke();
    }
}
