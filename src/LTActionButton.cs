/*
 * Switches the button between a play panel and a buy panel. In buy state it shows a localized buy
 * label and a discount badge.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class LTActionButton : MonoBehaviour {

	public TextMeshProUGUI discountText;
	public TextMeshProUGUI actionText;
	public Transform discountTransform;
	public RectTransform playStatePanel;
	public RectTransform buyStatePanel;

	public void ShowPlayState(){
		playStatePanel.gameObject.SetActive(true);
		buyStatePanel.gameObject.SetActive(false);
	}

	public void ShowBuyState(int discount = 0){
		playStatePanel.gameObject.SetActive(false);
		buyStatePanel.gameObject.SetActive(true);

		// For example, a discount of 25 shows the badge with "-25%". Zero or a negative value
		// hides the badge and clears its text.
		if(discount > 0){
			discountTransform.gameObject.SetActive(true);
			discountText.text = "-" + discount + "%";
		}else{
			discountTransform.gameObject.SetActive(false);
			discountText.text = string.Empty;
		}

		actionText.text = ScriptLocalization.Get("store_buy");
	}

}
