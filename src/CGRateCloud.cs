/*
 * Caches its Animator on Awake so that StartIdle can clear the ShowQuote bool.
 */
using UnityEngine;
using I2.Loc;

public class CGRateCloud : MonoBehaviour {

	private Animator animator;

	void Awake(){
		animator = GetComponent<Animator>();
	}

	public void StartIdle(){
		animator.SetBool("ShowQuote", false);
	}
}
