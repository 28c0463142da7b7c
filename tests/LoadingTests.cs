/*
 * Boots the loading scene, waits one second, then checks the captured log, the scene objects that
 * replaced it and the background loading priority it left.
 */
using UnityEngine;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void LoadingSceneHandsOverToTheGameSceneAndLogsItsTime()
    {
        string log = Play.Output(() =>
        {
            Play.Boot("Loading");
            Play.Do("wait 1");
        });
        Assert.Contains("Loading Time = ", log);
        Assert.Null(GameObject.Find("Loading"));
        Assert.NotNull(GameObject.Find("SceneController"));
        Assert.Equal(ThreadPriority.BelowNormal, Application.backgroundLoadingPriority);
    }
}
