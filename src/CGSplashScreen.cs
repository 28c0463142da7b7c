using System;
using UnityEngine;

/// <summary>
/// Full-screen transition: covers the screen for showTime seconds while the scene behind it
/// changes.
/// </summary>
public class CGSplashScreen : MonoBehaviour
{
    public GameObject contentGO;
    public float showTime = 0.6f;

    private Action hiddenAction;

    /// <summary>
    /// coveredAction runs at once, while the screen is covered; hiddenAction runs once the splash
    /// has gone.
    /// </summary>
    public void Show(Action hiddenAction = null, Action coveredAction = null)
    {
        this.hiddenAction = hiddenAction;
        contentGO.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", showTime);

        if (coveredAction != null)
        {
            coveredAction();
        }
    }

    private void Hide()
    {
        contentGO.SetActive(false);

        if (hiddenAction != null)
        {
            hiddenAction();
        }
    }
}
