using UnityEngine;
using UnityEngine.Events;

// Stands in for the scene's full-screen EventTrigger: pointer down and up call what the scene binds to them.
public class TouchPanel : MonoBehaviour
{
    public UnityEvent pointerDown = new UnityEvent();
    public UnityEvent pointerUp = new UnityEvent();

    public static void Press(bool down)
    {
        TouchPanel panel = Object.FindObjectOfType<TouchPanel>();
        if (panel != null)
            (down ? panel.pointerDown : panel.pointerUp).Invoke();
    }
}
