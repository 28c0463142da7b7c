/*
 * Observer interface that is notified when an obstacle is pushed.
 */
using UnityEngine;

public interface IPushObserver {

	void ObstaclePushed ();

}
