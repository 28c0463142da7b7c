/*
 * Turns single-finger touches into starting the game and changing the VanDammeController
 * character's posture. A touch down moves the game state toward started, asks the game canvas
 * whether standing up is blocked, and plays the stand-up animation. A touch up, accepted only
 * while the game is started, does the same for standing down. When the canvas does not block the
 * move, the van_dam_anim clip is stopped at its earlier time, so the pose holds where it was.
 * touchesEnabled gates all touch handling, and Update counts the time since the last touch down.
 */
using UnityEngine;
using UnlockAchievments;

public class TouchController : MonoBehaviour
{
	VanDammeController vanDamme;
	Animation vanDammeAnimation;

	public bool IsTouchedDown
	{
		get{
			return isTouchedDown;
		}
	}

	private float dSpeed = 0;
	private float currentAnimationSpeed = 0;

	public float touchSpeedUp;
	public float nonTouchUpdateSpeedDown;
	public float maxSpeed;
	public float minSpeed;
	public float minDSpeed;
	public float maxDSpeed;
	public float endAnimTime;
    private float currentEdgeAnimTime = 0.0f;
	private bool showEndGame;

	private bool blockTouches;
	private bool shouldUnBlockTouches;
	bool isBackFall = true;
	private bool resBlockStandUp = false;
    private float touchTime = 0f;
	private float minTOuchtime = 0.05f;
	private bool isTouchedDown = false;

    public bool touchesEnabled = true;

	void Awake ()
	{
		Input.multiTouchEnabled = false;

		vanDamme = GameController.Instance.vanDamme;

		vanDammeAnimation = vanDamme.GetComponent<Animation> ();

		Reset ();

		// Once makes the clip play a single time instead of looping.
		vanDammeAnimation ["van_dam_anim"].wrapMode = WrapMode.Once;

		shouldUnBlockTouches = false;
		blockTouches = true;

	}
	void Update(){
        
        touchTime += Time.deltaTime;
        
    }
	public void Reset ()
	{
		showEndGame = true;

		currentAnimationSpeed = 0;
		dSpeed = 0;

		currentEdgeAnimTime = 0;
	}

	public void UnBlockTouches ()
	{
		shouldUnBlockTouches = true;
	}

	public void OnTouchDown ()
	{
		if (!touchesEnabled) {
            return;
        }
		bool blockStandUp;
			
		if (Input.touchCount > 1)
			return;

		// If StartingGame leaves the state at startingGame, the next check also calls StartGame,
		// so one tap can both prepare and start the game.
		if (GameController.Instance.getCurrentGameState () == gameState.prestartGame) {
			GameController.Instance.StartingGame ();
		}
		if (GameController.Instance.getCurrentGameState () == gameState.startingGame) {
			GameController.Instance.StartGame ();
		}
		blockStandUp = GameController.Instance.canvasGame.onTouchDown ();

			isTouchedDown = true;

			resBlockStandUp = blockStandUp;

			// Saved before the stand-up animation restarts the clip, so it can be restored when
			// the move is not blocked.
			float t = vanDamme.GetComponent<Animation> () ["van_dam_anim"].time;
			
			vanDamme.PlayStandUpAnimation (0);

			if (!blockStandUp) {
                
				vanDamme.GetComponent<Animation> ().Stop ();
				vanDamme.GetComponent<Animation> () ["van_dam_anim"].time = t;
				
			}

            touchTime = 0.0f;
       
	}

	public void OnTouchUp ()
	{ 
        if (!touchesEnabled) {
            return;
        }
        
        // Releases outside the gameStarted state change no posture and leave isTouchedDown set.
        if (GameController.Instance.getCurrentGameState () != gameState.gameStarted)
			return;
		
		if (Input.touchCount > 1)
			return;

        TouchUpEffect();
        isTouchedDown = false;
    }
    
    void TouchUpEffect() {
        bool blockStandDown = GameController.Instance.canvasGame.onTouchUp();
            
        float t = vanDamme.GetComponent<Animation> () ["van_dam_anim"].time;
            
        if (vanDammeAnimation.isPlaying) {
            vanDamme.PlayStandDownAnimation (0);
        }else {
            vanDamme.PlayStandDownAnimation (0);
        }

        if (!blockStandDown) {
            vanDamme.GetComponent<Animation> () ["van_dam_anim"].time = t;
            vanDamme.GetComponent<Animation> ().Stop ();
        }
    }

	
	void setAnimationTime (float normTime)
	{	
		vanDammeAnimation ["van_dam_anim"].normalizedTime = normTime;
	}
	

	public void PreStartGame ()
	{
		this.gameObject.SetActive (true);
		// The tutorial flag only delays a call to TutorialPrestart by two seconds.
		if (SaveManager.playersDataSave.genTutorial)
		{
			Invoke ("TutorialPrestart", 2f);
		}
	}

	void TutorialPrestart ()
	{}

	void touchUpDelayed ()
	{
	
	}




	public void StartGame ()
	{
		Reset ();
	}

	public void EndGame ()
	{
		this.gameObject.SetActive (false);

		shouldUnBlockTouches = false;
		blockTouches = true;
	}

}
