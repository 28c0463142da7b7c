/*
 * Waits 0.3 seconds, then loads the WorkSceneDev scene asynchronously with background loading
 * priority raised. After the load it restores a lower priority, logs the real time spent and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Loading : MonoBehaviour {
    public RectTransform LoadPanel;
    public RectTransform LoadProgress;
    public Text LoadText;
    public AudioClip loadingSound;

    public void Start()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        StartCoroutine("DisplayLoadingScreen");
    }

    IEnumerator DisplayLoadingScreen()
    {
        yield return new WaitForSeconds(0.3f);
        float _loadStartTime = Time.realtimeSinceStartup;
        // This instance is replaced by the one LoadLevelAsync returns.
        AsyncOperation async = new AsyncOperation();
        // Kept across the load so this coroutine resumes once the new scene has replaced this one.
        DontDestroyOnLoad(gameObject);
        async = Application.LoadLevelAsync("WorkSceneDev");

        // Checks once per frame until the scene load finishes.
        while (!async.isDone)
        {
            yield return null;
        }
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
        Debug.Log("Loading Time = " + (Time.realtimeSinceStartup-_loadStartTime));
        Destroy(gameObject);
    }
}
