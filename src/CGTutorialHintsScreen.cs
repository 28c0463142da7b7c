using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial overlay. It feeds the tutorial obstacles to the road generator in order; a crashed
/// obstacle is fed again until it is passed, and passing the last one ends the tutorial.
/// </summary>
public class CGTutorialHintsScreen : MonoBehaviour
{
    /// <summary>
    /// Obstacle prefabs of the obstacles pool, in the order they are played.
    /// </summary>
    public List<RoadObstacle> tutorialObstacles;

    public GameObject introHint;
    public GameObject holdHint;
    public GameObject releaseHint;
    public GameObject crashHint;
    public GameObject finishHint;

    public float finishDelay = 1.5f;

    private int obstacleIndex;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Init()
    {
        obstacleIndex = 0;
        introHint.SetActive(true);
        holdHint.SetActive(false);
        releaseHint.SetActive(false);
        crashHint.SetActive(false);
        finishHint.SetActive(false);
    }

    public void StartGame()
    {
        introHint.SetActive(false);
    }

    public void onTouchedDown()
    {
        ShowTouchHint(false);
    }

    public void onTouchedUp()
    {
        ShowTouchHint(true);
    }

    /// <summary>
    /// While touching, the hint tells to release; otherwise to hold. No hints once all obstacles
    /// are passed.
    /// </summary>
    private void ShowTouchHint(bool hold)
    {
        bool inProgress = obstacleIndex < tutorialObstacles.Count;
        holdHint.SetActive(hold && inProgress);
        releaseHint.SetActive(!hold && inProgress);
    }

    public RoadObstacle getRoadObstacle()
    {
        if (obstacleIndex < tutorialObstacles.Count)
        {
            return tutorialObstacles[obstacleIndex];
        }
        return null;
    }

    public void obstacleCrashed()
    {
        crashHint.SetActive(true);
    }

    public void obstaclePassed()
    {
        crashHint.SetActive(false);
        obstacleIndex++;

        if (obstacleIndex >= tutorialObstacles.Count)
        {
            holdHint.SetActive(false);
            releaseHint.SetActive(false);
            finishHint.SetActive(true);
            Invoke("FinishTutorial", finishDelay);
        }
    }

    private void FinishTutorial()
    {
        GameController.Instance.roadGenerator.TutorialFinished();
        Destroy(gameObject);
    }
}
