/*
 * Runs an achievement notification panel that appears and hides through its Animation component.
 * Show plays the whole attached animation and displays an achievement description. ShowDefault
 * plays the named show clip and fills localized and custom text. It also schedules HideDefault
 * five seconds later, which plays the hide clip and deactivates the object once that clip's length
 * has passed. showAnimationFinished reports back to the CanvasGame given to Show.
 */
using UnityEngine;
using TMPro;

public class CGDaylyAchievmentNotify : MonoBehaviour
{
    public TextMeshProUGUI descriptionText;
    public TextMeshProUGUI descriptionText2;

    private CanvasGame canvasGameDelegate;
    
    public Animation theAnimation;
    
    void Start ()
    {
        theAnimation = this.GetComponent<Animation> ();
    }

    public void Show (CanvasGame cgDelegate, AchievmentInfo theInfo)
    {
        
        this.gameObject.SetActive (true);
        canvasGameDelegate = cgDelegate;
        theAnimation.Rewind ();
        theAnimation.Play ();

        descriptionText.text = theInfo.Description.ToString ();
    }
    public void ShowDefault(string text) {
        
        this.gameObject.SetActive (true);
     
     AnimationExtension.PlayForward(theAnimation, "showAchievmentsNotify");
     
        Invoke ("HideDefault", 5f);

        descriptionText.text = I2.Loc.ScriptLocalization.Get("main_achievment_notify");
		// Line breaks are removed so the custom text stays on a single line.
		text = text.Replace ("\r\n", string.Empty);
		text = text.Replace ("\n", string.Empty);
        descriptionText2.text = text;
    }
    
    public void HideDefault() {
        if(!theAnimation.isPlaying) {
            
            AnimationExtension.PlayForward(theAnimation, "hideAchievmentsNotify");
            
            Invoke ("Hide", theAnimation ["hideAchievmentsNotify"].length);
        }
    }



    public void Hide ()
    {
        this.gameObject.SetActive (false);
    }

    public bool IsBusy()
    {
        return theAnimation.isPlaying;
    }

    public void showAnimationFinished()
    {
        this.gameObject.SetActive(false);
        canvasGameDelegate.achievmentNotifyAnimationFinished();
    }
}
