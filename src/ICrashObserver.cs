/*
 * Observer interface that is notified when an obstacle crashes.
 */
using UnityEngine;

public interface ICrashObserver {

	void ObstacleCrashed ();

}
