/*
 * A closable panel whose Show sets two record icons from the saved AutoRecord flag and whose
 * buttons hand off to RecordingController.
 */
using UnityEngine;
using UnityEngine.UI;


public class CGEveryplayScreen : MonoBehaviour
{
    public Image startRecordImage;
    public Image stopRecordImage;

	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		setRecordImages();
	}
	
    private void setRecordImages()
    {
        // Both icons are cleared first so that exactly one ends up enabled.
        startRecordImage.enabled = false;
        stopRecordImage.enabled = false;
		
        if (SaveManager.playersDataSave.AutoRecord)
            stopRecordImage.enabled = true;
        else
            startRecordImage.enabled = true;
    }

	public void onCloseButtonPressed()
	{
		Hide();
	}

	public void onShowLastVideoButtonPressed()
	{
		RecordingController.ShowLastVideo();
	}
	
	public void onShowEveryplayScreenButtonPressed()
	{
		RecordingController.ShowEveryplayScreen();
	}
}
