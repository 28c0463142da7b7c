/*
 * Clears the Animator's NewBest bool on this object when called.
 */
using UnityEngine;

public class NewBest : MonoBehaviour {
	public void NewBestOff()
	{
		gameObject.GetComponent<Animator>().SetBool("NewBest",false);
	}
}
