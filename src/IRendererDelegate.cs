/*
 * Receives notifications when a renderer becomes visible or invisible.
 */
using UnityEngine;

public interface IRendererDelegate
{
    void rendererBecomeVisible();
    void rendererBecomInvisible();
}
