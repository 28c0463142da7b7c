using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Controller for vanDamme node.
/// Moving forward and determines when an obstacle is passed.
/// 
/// </summary>
public class VanDammeNodeController :  MonoBehaviour {

/// <summary>
/// The controller for vandamme.
/// </summary>
public VanDammeController vandDammeController;
/// <summary>
/// The start speed move.
/// </summary>
public float StartSpeedMove;
/// <summary>
/// The max speed move.
/// </summary>
public float MaxSpeedMove;
/// <summary>
/// The obstacles count for speed change.
/// </summary>
public int ObstaclesCountForSpeedChange;
/// <summary>
/// The speed change value.
/// </summary>
public float SpeedChangeValue;
/// <summary>
/// The current speed move.
/// </summary>
public float CurrentSpeedMove = 0;
/// <summary>
/// The start speed move.
/// </summary>
private float _StartSpeedMove;
/// <summary>
/// The max speed move.
/// </summary>
private float _MaxSpeedMove;
/// <summary>
/// The obstacle change passed counter.
/// </summary>
private int obstacleChangePassed = 0;
/// <summary>
/// The obstacles count for speed change.
/// </summary>
private int _ObstaclesCountForSpeedChange;
/// <summary>
/// The speed change value.
/// </summary>
private float _SpeedChangeValue = 0.0f;
/// <summary>
/// Determines if van damm is stopping.
/// </summary>
private bool isStopping = false;
/// <summary>
/// Determines if van damm game is paused.
/// </summary>
private bool isPaused = false;
/// <summary>
/// Determines if van damm game is ended.
/// </summary>
private bool isEndGame = false;
/// <summary>
/// The current distance traveled.
/// </summary>
private int currentDistance = 0;
/// <summary>
/// The marker move position target.
/// </summary>
private float markerMovePos = 0.0f;

/// <summary>
/// The start position z point.
/// </summary>
private float startPositionZ = 0.0f;

/// <summary>
/// The game menu controller.
/// </summary>
private CanvasGame gameMenuController;
/// <summary>
/// The cached transform.
/// </summary>
private Transform transformCached;
/// <summary>
/// The stopping current speed.
/// The speed of van damme towards stop.
/// </summary>
private float stoppingCurrentSpeed = 1.0f;

private float dPos = 0f;
private bool firstObstaclePassed = false;
public QuotesController quotesController;


/// <summary>
/// Gets the transform getter.
/// </summary>
/// <value>
/// The transform.
/// </value>
public Transform Transform
{
    get
    {
        return transformCached;
    }
}


/// <summary>
/// Gets the vehicle prefab.
/// </summary>
/// <returns>
/// The vehicle prefab.
/// </returns>
/// <param name='vehicle'>
/// Vehicle.
/// </param>
/// <param name='isLeft'>
/// Is left - determines left or right track of vehicle.
/// </param>
public GameObject GetVehiclePrefab(vehicleType vehicle, bool isLeft)
{
    GameObject result = null;
    if (isLeft)
    {
        result = Resources.Load<GameObject>(vehicle.ToString() + "/L_tack_control");
    }
    else
    {
        result = Resources.Load<GameObject>(vehicle.ToString() + "/R_track_control");
    }

    return result;
}
    /// <summary>
    /// Gets the character prefab.
    /// </summary>
    /// <param name="character">The character.</param>
    public GameObject GetCharacterPrefab(heroType character)
    {
        return Resources.Load<GameObject>(character.ToString() + "/character_control001");
    }
/// <summary>
/// Gets the sit down speed.
/// </summary>
/// <returns>
/// The sit down speed.
/// </returns>
public float getSitDownSpeed()
{
    // Same magnitude as the stand-up speed, negated.
    return getSSAnimSpeed() * -1;
}

/// <summary>
/// Gets the stand up speed.
/// </summary>
/// <returns>
/// The stand up speed.
/// </returns>
public float getStandUpSpeed()
{
    return getSSAnimSpeed();
}

/// <summary>
/// Gets the ss animation speed throw indirect propotion.
/// </summary>
/// <returns>
/// The stand-up\sit-down animation speed.
/// </returns>
private float getSSAnimSpeed()
{
    float minAnimSpeed = 1.5f;
    float maxAnimSpeed = 2.2f;

    // Example: speeds 4..10, current 7 gives 1.5 + 3 * (0.7 / 6) = 1.85.
    return getNormValues(minAnimSpeed,maxAnimSpeed, _StartSpeedMove, _MaxSpeedMove, CurrentSpeedMove);
}

/// <summary>
/// Gets the normed values throw indirect propotion.
/// </summary>
/// <returns>
/// The outValue normed to outValue Max and Min.
/// </returns>
/// <param name='minOutValue'>
/// Minimum out value.
/// </param>
/// <param name='maxOutValue'>
/// Max out value.
/// </param>
/// <param name='minInValue'>
/// Minimum in value.
/// </param>
/// <param name='maxInValue'>
/// Max in value.
/// </param>
/// <param name='curValue'>
/// Current value.
/// </param>
private float getNormValues(float minOutValue, float maxOutValue, float minInValue, float maxInValue, float curValue)
{
    // Linear map of curValue from [minInValue, maxInValue] onto [minOutValue, maxOutValue], not
    // clamped, so a speed below the start speed gives less than minOutValue. Example: out 1..1.3,
    // in 4..10, current 7 gives 1 + 3 * 0.05 = 1.15.
    float inRange = (maxInValue - minInValue);
    float outRange = maxOutValue - minOutValue;
    float propotionKoef = 1;
    // With an empty input range the factor stays 1, so the result is minOutValue plus the raw
    // offset from minInValue.
    if (inRange>0)
        propotionKoef = outRange / (inRange);
    return minOutValue + ((curValue - minInValue)) * propotionKoef;
}

/// <summary>
/// Gets the camera zoom koef throw indirect propotion.
/// </summary>
/// <returns>
/// The camera zoom koef.
/// </returns>
public float getCameraZoomKoef()
{
    if (GameController.Instance.getCurrentGameState() == gameState.prestartGame)
    {
        return 1.4f;
    }

    float MinCameraKoef = 1f;
    float MaxCameraKoef = 1.3f;

    // In the tutorial min and max are both 1.2, so the zoom stays fixed at 1.2.
    if(GameController.Instance.roadGenerator.genTutorial())
    {
        MinCameraKoef *= 1.2f;
        MaxCameraKoef = MinCameraKoef;
    }
   
    return getNormValues(MinCameraKoef, MaxCameraKoef, _StartSpeedMove, _MaxSpeedMove, CurrentSpeedMove);
}

/// <summary>
/// Sets the defaults.
/// </summary>
private void SetDefaults()
{
    _StartSpeedMove = StartSpeedMove;
    _MaxSpeedMove = MaxSpeedMove;
    _SpeedChangeValue = SpeedChangeValue;
    _ObstaclesCountForSpeedChange = ObstaclesCountForSpeedChange;
}

/// <summary>
/// Checks the values.
/// </summary>
private void CheckValues()
{
    // Keeps start speed at least 4 and max not below start, so the input range in getNormValues is
    // never negative.
    if (_StartSpeedMove < 4.0f) _StartSpeedMove = 4.0f;
    if (_MaxSpeedMove < _StartSpeedMove) _MaxSpeedMove = _StartSpeedMove;
    if (_SpeedChangeValue < 0) _SpeedChangeValue = 0;
    if (_ObstaclesCountForSpeedChange < 1) _ObstaclesCountForSpeedChange = 1;
}

/// <summary>
/// Saves the vanDamm values.
/// </summary>
private void SaveVanDammValues()
{
    CheckValues();
    PlayerPrefs.SetFloat("StartSpeedMove", _StartSpeedMove);
    PlayerPrefs.SetFloat("SpeedChangeValue", _SpeedChangeValue);
    PlayerPrefs.SetFloat("MaxSpeedMove", _MaxSpeedMove);
    PlayerPrefs.SetInt("ObstaclesCountForSpeedChange", _ObstaclesCountForSpeedChange);

    // Saving also resets the current speed to the checked start speed.
    CurrentSpeedMove = _StartSpeedMove;
}

/// <summary>
/// Gets the raw position difference.
/// D position equals (markerPosition - currentVanDamm.positionZ) / 8, if result greater than 0.6 then result = 0.6 
/// </summary>
/// <returns>raw position difference.</returns>
public float GetDPos()
{
    return dPos;
}

    void Awake()
    {
        transformCached = gameObject.transform;
        SetDefaults();
        CheckValues();
        CurrentSpeedMove = _StartSpeedMove;
        isPaused = false;
        gameMenuController = GameController.Instance.canvasGame;
        obstacleChangePassed = 0;
    }

    /// <summary>
    /// Pause this instance.
    /// </summary>
    public void Pause()
    {
        isPaused = true;
    }

    /// <summary>
    /// Resume this instance.
    /// </summary>
    public void Resume()
    {
        isPaused = false;
    }

    /// <summary>
    /// Obstacles passed.
    /// </summary>
    public void ObstaclePassed()
    {
        // Every _ObstaclesCountForSpeedChange passes raise the speed by _SpeedChangeValue, capped
        // at _MaxSpeedMove. Example: count 3, change 0.5, start 4 gives 4.5 after the third pass.
        obstacleChangePassed++;
        if (obstacleChangePassed >= _ObstaclesCountForSpeedChange)
        {
            obstacleChangePassed = 0;
            CurrentSpeedMove += _SpeedChangeValue;
            if (CurrentSpeedMove > _MaxSpeedMove)
            {
                CurrentSpeedMove = _MaxSpeedMove;
            }


            // Obstacle animations receive the new speed only when it changes, not on every pass.
            List<ObstacleAnimController> animsControllers = GameController.Instance.roadGenerator.getObstaclesAnimControllers();
            foreach(ObstacleAnimController animController in animsControllers)
            {
                animController.SpeedChanged(CurrentSpeedMove);
            }
        }
    }

    /// <summary>
    /// Gets new position.
    /// </summary>
    /// <returns>New position.</returns>
    /// <param name="markerPos">Marker position.</param>
    /// <param name="objPos">Object position.</param>
    private float getNewPos(float markerPos, float objPos)
    {
        // Closes one eighth of the gap to the marker per frame, with the forward step capped at
        // 0.6; a backward step is not capped. Example: marker 10, body 2 gives a step of 1,
        // capped, so 2.6.
        float step = (markerPos - objPos) / 8f;
        step = (step > 0.6f) ? 0.6f : step;
        return (objPos + step); 
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {

        if (isPaused)
            return;

        if (isStopping)
        {
            CurrentSpeedMove -= Time.deltaTime * stoppingCurrentSpeed;
        }


        // Only a negative speed skips the frame. At exactly zero the body keeps easing toward the
        // marker, which no longer advances.
        if (CurrentSpeedMove < 0.0f)
        {
            CurrentSpeedMove = 0.0f;
            return;
        }

        float previousZ = transformCached.position.z;
        float newZ = getNewPos(markerMovePos, transformCached.position.z);
        // Measured before the move, so dPos is this frame's actual step.
        dPos = newZ - previousZ;

        transformCached.position = new Vector3(transformCached.position.x, transformCached.position.y, newZ);
        if (!isEndGame)
        {
            RoadObstacle nextObstacle = GameController.Instance.roadGenerator.getClothestObstacle();
            if (nextObstacle != null)
            {
                // An obstacle counts as passed once its tail mark is more than 1 unit behind the
                // body and it has not crashed.
                if (nextObstacle.getTailMark().Transform.position.z - transformCached.position.z < -1 && !nextObstacle.isCrashed())
                {
                    nextObstacle.setPassed(true);
                    ObstaclePassed();
                    SaveManager.Instance.obstaclesSaver.ObstaclePassed(nextObstacle.GO);
                    if (!firstObstaclePassed)
                    {
                        GameController.Instance.vanDamme.FirstObstaclePassed();
                        firstObstaclePassed = true;
                    }
                }
            }
        }

        // The marker advances after the move, so the body always trails the marker by at least one
        // frame of travel.
        markerMovePos += Time.deltaTime * CurrentSpeedMove;
    }
    
    /// <summary>
    /// Softs the stop moving.
    /// </summary>
    public void SoftStopMoving()
    {
        isStopping = true;
        GameController.Instance.setStateEnding();
    }

    /// <summary>
    /// Hards the stop moving.
    /// </summary>
    public void HardStopMoving(float time)
    {
        // Guards against a second crash rescheduling the death sequence.
        if (isEndGame)
            return;
        GameController.Instance.EndingGame();
        isEndGame = true;

        CurrentSpeedMove = 0;

        // Steps run by delay: gray effect at time/2, screenshots stop at time - 0.1, splash at
        // time, recording stops at time + 0.05 and the game ends 0.25 later.
        Invoke("EndGameInvoke", time + 0.05f);
        Invoke("SplashScreenInvoke", time);
        Invoke("StopDeathScreenShots", time - 0.1f);
        Invoke("CammeraDeathEffectInvoke", time / 2f);

        if (GameController.Instance.screenCapture.ScreenShotsBufferCount != 1)
            GameController.Instance.screenCapture.StartRecording(0);
        else
            GameController.Instance.screenCapture.StartRecording(UnityEngine.Random.Range(0.1f, 0.2f));

        vandDammeController.GetPureVanDamm().InpactForce(new Vector3(0, 0, 0));
    }

    private void StopDeathScreenShots()
    {
        GameController.Instance.Recording.StopMakeDeathScreenShots();
    }

    private void CammeraDeathEffectInvoke()
    {
        GameController.Instance.vanDammeCamera.DeathGrayStart();
    }

    private void SplashScreenInvoke()
    {
        GameController.Instance.canvasGame.splashScreen.Show(null, ApplyDeathScreenshots);
    }

    private void ApplyDeathScreenshots()
    {
        GameController.Instance.screenCapture.ApplyTextures(40, GameController.Instance.canvasGame.deathPhotoPanel.bramevoBanner.texture);
    }

    /// <summary>
    /// Ends the game invoke.
    /// </summary>
    private void EndGameInvoke()
    {
        GameController.Instance.screenCapture.StopRecording();
        Invoke("EndGameDelayed", .25f);
    }

    /// <summary>
    /// Ends the game delayed.
    /// </summary>
    private void EndGameDelayed()
    {
        GameController.Instance.EndGame(true);
    }

    /// <summary>
    /// Starts Game
    /// </summary>
    public void StartGame()
    {
        // The marker restarts at the body's current z, so no leftover gap carries into the run.
        markerMovePos = startPositionZ = transformCached.position.z;
        isEndGame = false;
        hideQuote();
    }

    /// <summary>
    /// Pres the start game.
    /// </summary>
    public void PreStartGame()
    {        
        firstObstaclePassed = false;
        isStopping = false;
        CurrentSpeedMove = _StartSpeedMove;
        isPaused = false;
        quotesController.Reset();
        // Body and marker start at the same z, so the first frames add no catch-up step.
        transformCached.position = new Vector3(transformCached.position.x, transformCached.position.y, 8);
        markerMovePos = 8;
    }

    public void showRandomQuote()
    {
        if (quotesController.gameObject.activeSelf == false)
        {
            quotesController.gameObject.SetActive(true);
            // Jumping to the end of the hide clip leaves a newly activated panel in its hidden
            // state.
            quotesController.animator.Play("QuotesHide", 0, 1f);
        }
        if (!quotesController.CanShow())
            return;
        float duration = 3.0f;
        if (vandDammeController.GetPureVanDamm().quotes != null && vandDammeController.GetPureVanDamm().quotes.Count > 0)
        {
            quotesController.Show(duration);
            // The int overload of Random.Range excludes the upper bound, so the index is
            // 0..Count-1, forming keys like "quote_<hero>_<index>".
            int rand = UnityEngine.Random.Range(0, vandDammeController.GetPureVanDamm().quotes.Count);
            var phrase = I2.Loc.ScriptLocalization.Get("quote_" + SaveManager.playersDataSave.currentHero.ToString() + "_" + (rand).ToString());
            // Translations hold line breaks as a literal backslash-n, turned into real newlines
            // here.
            quotesController.SetText(phrase.Replace("\\n", "\n"));
        }
    }

    public void hideQuote()
    {
        quotesController.Hide();
        // The panel is deactivated 2 seconds after Hide is called rather than at once.
        quotesController.Invoke("SetInactive",2f);
    }

    /// <summary>
    /// Ends the game.
    /// </summary>
    public void EndGame()
    {
        // Setting the pause flag makes Update return at once, freezing speed and position.
        isPaused = true;
    }

}
