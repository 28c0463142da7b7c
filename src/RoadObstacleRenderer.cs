/*
 * Forwards Unity's visibility callbacks to a delegate given through Init; without a delegate, the
 * callbacks do nothing.
 */
using UnityEngine;

public class RoadObstacleRenderer : MonoBehaviour {
	
	IRendererDelegate rendererDelegate;
	
	public  void Init(IRendererDelegate _rDelegate)
	{
		rendererDelegate=_rDelegate;
	}
		
	void OnBecameInvisible() 
	{
        if (rendererDelegate!=null)
        {
            rendererDelegate.rendererBecomInvisible();
        }
    }
	void OnBecameVisible() {
        if (rendererDelegate != null)
        {     
		  rendererDelegate.rendererBecomeVisible();
        }
    }
}
