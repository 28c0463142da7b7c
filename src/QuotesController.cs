/*
 * Shows a quote bubble for a limited time. Show starts a timer, FixedUpdate hides the bubble once
 * delayTime passes, and CanShow refuses a new quote until TIME_TO_HIDE more seconds have elapsed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class QuotesController : MonoBehaviour
{

    private const float TIME_TO_HIDE = 3.0f;
    private const float UPDATE_DELAY = 2.0f;

    public TextMeshProUGUI quotesText;
    public Animator animator;

    private float currentTime;
    /// <summary>
    /// Starts at UPDATE_DELAY, so the first quote can appear only after more than 5 s.
    /// </summary>
    private float delayTime = UPDATE_DELAY;
    private bool shouldHide = true;


	void Start () 
	{       
		
        animator = GetComponent<Animator>();
        Hide();
	}

    public void Reset()
    {
        currentTime = 0.0f;
        if (animator != null)
        {
            animator.Play("QuotesHide");
        }
    }	
	
    /// <summary>
    /// Time.deltaTime returns the fixed timestep inside FixedUpdate.
    /// </summary>
    void FixedUpdate () 
	{
        currentTime += Time.deltaTime;

        if (currentTime > delayTime && shouldHide)
        {
            Hide();
        }
	}

    /// <summary>
    /// The object is activated even when CanShow refuses. After Show(2), the next Show succeeds
    /// only after more than 5 s.
    /// </summary>
    public void Show(float delayTime)
    {
        gameObject.SetActive(true);

        if(!CanShow())
        {
            return;
        }
        gameObject.SetActive(true);
        shouldHide = true;
        currentTime = 0.0f;
        this.delayTime = delayTime;
        animator.SetInteger("state", 2);

    }
    public bool CanShow()
    {
        return currentTime > (this.delayTime + TIME_TO_HIDE);
    }
    public void Hide()
    {
        // shouldHide makes the hide run at most once per Show.
        if (!shouldHide)
        {
            return;
        }
        animator.Play("QuotesHide");

        shouldHide = false;
        animator.SetInteger("state", 1);

    }

    public void SetInactive()
    {
        gameObject.SetActive(false);
    }

    public void SetText(string text)
    {
        quotesText.text = text;
    }
}
