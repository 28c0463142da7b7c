using UnityEngine;

/// <summary>
/// The logo splash shown over the game canvas at launch; when it ends the game itself starts.
/// </summary>
public class CGSplashJalnotia : MonoBehaviour
{
    public float splashTime = 2f;

    public void Launch()
    {
        gameObject.SetActive(true);
        Invoke("SplashFinished", splashTime);
    }

    private void SplashFinished()
    {
        GameController.Instance.StartSplash();
        gameObject.SetActive(false);
    }
}
