/*
 * A reusable dialog. Show sets the caption, an optional image and one tint for the background and
 * button labels. Each button is shown only when its text is non-null, and its action is stored
 * with it. A button press runs the stored action and then hides the dialog. Escape hides it after
 * 0.1 s without running any action.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ModalController : MonoBehaviour {
	[SerializeField]
	private TextMeshProUGUI caption;

	[SerializeField]
	private TextMeshProUGUI buttonLeftText;
	[SerializeField]
	private TextMeshProUGUI buttonRightText;

	[SerializeField]
	private Button buttonLeft;
	[SerializeField]
	private Button buttonRight;

	[SerializeField]
	private Image contentImage;

	[SerializeField]
	private Image backImage;

	private Action leftButtonAction, rightButtonAction;

	/// <summary>
	/// Set by the first Escape so that only one delayed Hide is queued. Only Show clears it again.
	/// </summary>
	private bool isClosing = false;

	public void Show(string caption, string buttonLeftText, string buttonRightText, Sprite contentImage, Action leftButtonAction, Action rightButtonAction, Color showColor){
		isClosing = false;
		
		// A null sprite hides the image area instead of showing an empty image.
		if(contentImage == null){
			this.contentImage.gameObject.SetActive(false);
		}else{
			this.contentImage.gameObject.SetActive(true);
			this.contentImage.sprite = contentImage;
		}

		gameObject.SetActive(true);

		this.caption.text = caption;

		backImage.color = showColor;
		this.buttonLeftText.color = showColor;
		this.buttonRightText.color = showColor;
		if(buttonLeftText != null){
			buttonLeft.gameObject.SetActive(true);
			this.buttonLeftText.text = buttonLeftText;
			this.leftButtonAction = leftButtonAction;
		}else{
			buttonLeft.gameObject.SetActive(false);
			// The old callback is cleared so that an action from an earlier Show is not kept for a
			// hidden button.
			this.leftButtonAction = null;
		}

		if(buttonRightText != null){
			buttonRight.gameObject.SetActive(true);
			this.buttonRightText.text = buttonRightText;
			this.rightButtonAction  = rightButtonAction;
		}else{
			buttonRight.gameObject.SetActive(false);
			this.rightButtonAction = null;
		}
	}

	public void ButtonLeftPressed(){
		if(leftButtonAction != null){
			leftButtonAction();
		}

		// Hide runs after the action, so a Show called from inside the action is closed again at
		// once.
		Hide();
	}

	public void ButtonRightPressed(){
		if(rightButtonAction != null){
			rightButtonAction();
		}

		Hide();
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	void Update(){
		if(!isClosing && Input.GetKeyDown(KeyCode.Escape)){
			isClosing = true;
			// Invoke calls Hide by name 0.1 seconds later. Escape never runs either button's
			// action.
			Invoke("Hide", .1f);

		}
	}
}
