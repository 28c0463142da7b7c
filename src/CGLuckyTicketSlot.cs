/*
 * A tappable ticket slot: a mouse press plays the SlotClose curtain clip and reports this
 * GameObject and its index N through pressActionCallBack. SetEnabled switches the collider, which
 * mouse events need to fire.
 */
using UnityEngine;
using System;

public class CGLuckyTicketSlot : MonoBehaviour {

	 public Animation HideCurtainAnimation;

	 public int N;

	 public Action<GameObject, int> pressActionCallBack;


	 void OnMouseDown(){
		HideCurtainAnimation.Play("SlotClose");
		if(pressActionCallBack != null){
			pressActionCallBack(gameObject, N);
		}
	 }

	public void SetEnabled(bool state){
		GetComponent<Collider>().enabled = state;
	}


	 public void Reset(){
		// Puts the slot back to a fixed uniform scale of 2.59.
		gameObject.transform.localScale = new Vector3(2.59f, 2.59f, 2.59f);
	 }

}
