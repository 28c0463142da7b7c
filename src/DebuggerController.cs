/*
 * Logs a Unity error giving the object's name and the missing reference.
 */
using UnityEngine;

public class DebuggerController : MonoBehaviour 
{
    public static void DebugMissingObjectRef(string refName, GameObject gameObject)
    {
        Debug.LogError(gameObject.name + ".Missing reference to object - " + refName);
    }
}
