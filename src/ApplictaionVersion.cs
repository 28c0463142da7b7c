/*
 * Shows the application version, prefixed with "v.", in the attached TextMeshPro label.
 */
using UnityEngine;
using TMPro;

public class ApplictaionVersion : MonoBehaviour
{
	private TextMeshProUGUI versionText;
	
	void Awake ()
	{
		versionText = this.GetComponent<TextMeshProUGUI> ();

		versionText.text = "v." + Application.version;
	}

}
