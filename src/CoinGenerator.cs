/*
 * Flies a burst of pooled UI coins from a start point to CoinsTarget and then credits a reward.
 * Awake builds the pool from CoinsTransform with every coin hidden. GenerateCoin places the node,
 * sets the "+N" text, reserves the first coins of the pool and plays the "CoinsFlash" animation.
 * Once StartMove is called, Update pulls each reserved coin toward the target. Each coin that
 * arrives goes back to the pool through OnCompleteMove, and when none of the burst is still
 * visible the reward is added and optional particles play.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class Coin
{
    public RectTransform rectTransform;
    public TextMeshProUGUI text_element;
    /// <summary>
    /// Marks a coin as reserved; GetCoinFromPull hands out only coins where this is false.
    /// </summary>
    public bool inUse;
    public int number_of_money;
}

public class CoinGenerator : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so Instance returns null until this object has woken; with several generators
    /// in a scene the last one to wake is used.
    /// </summary>
    private static CoinGenerator _instance;
    private Animator _animator;

    public static CoinGenerator Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = GetComponent<CoinGenerator>();
        _animator = GetComponent<Animator>();
        CoinsPull = new List<Coin>();
        // The loop variable casts each entry, so every item in CoinsTransform must be a
        // RectTransform or Awake throws.
        foreach (RectTransform coin_rect in CoinsTransform)
        {
            Coin new_coin = new Coin();
            new_coin.inUse = false;
            new_coin.rectTransform = coin_rect;
            // Coins start at the world origin and hidden; GenerateCoin is what makes them visible.
            new_coin.rectTransform.position = new Vector2(0, 0);
            new_coin.rectTransform.gameObject.SetActive(false);
            CoinsPull.Add(new_coin );
        }
        CoinsText.gameObject.SetActive(false);
    }

    bool canMove;

    /// <summary>
    /// CoinsNumber counts arrivals, CoinsTotal is how many coins are in flight, and CoinsReward is
    /// the amount credited, which can exceed CoinsTotal.
    /// </summary>
    int CoinsNumber;
    int CoinsTotal;
    int CoinsReward;
    public List<Transform> CoinsTransform;
    public TextMeshProUGUI CoinsText;
    public GameObject CoinsTarget;
    public AudioClip CoinsSound;
    public GameObject CoinsNode;

    public ParticleSystem addCoinsVFX;

    List<Coin> CoinsPull;

    bool playVFX;
    private float speed = 25;
    /// <summary>
    /// A coin within 0.2 world units of the target counts as arrived.
    /// </summary>
    private float dissappearDist = 0.2f;
    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            // Only the first CoinsTotal pool entries are moved, matching the ones GenerateCoin
            // reserved.
            for(int i=0; i < CoinsTotal; i++)
            {
                if (CoinsPull[i].inUse)
                {
                    float tmpDist = Vector3.Distance(CoinsPull[i].rectTransform.gameObject.transform.position, CoinsTarget.transform.position);
                    if (tmpDist <= dissappearDist)
                    {
                        OnCompleteMove(CoinsPull[i]);
                    }
                    else
                    {
                        Transform tmpTransf = CoinsPull[i].rectTransform.gameObject.transform;
                        // Each frame covers a fixed fraction of the remaining gap, 10% when far
                        // and 25% within 1.5 units, so a coin 10 units away is 9 away after one
                        // frame. The pace depends on frame rate.
                        if(tmpDist > 1.5f){
                            tmpTransf.position = new Vector3(Mathf.Lerp(tmpTransf.position.x, CoinsTarget.transform.position.x, 0.1f),
                                Mathf.Lerp(tmpTransf.position.y, CoinsTarget.transform.position.y, 0.1f),
                                Mathf.Lerp(tmpTransf.position.z, CoinsTarget.transform.position.z, 0.1f));
                        }
                        else{
                            tmpTransf.position =  new Vector3(Mathf.Lerp(tmpTransf.position.x, CoinsTarget.transform.position.x, 0.25f),
                            Mathf.Lerp(tmpTransf.position.y, CoinsTarget.transform.position.y, 0.25f),
                            Mathf.Lerp(tmpTransf.position.z, CoinsTarget.transform.position.z, 0.25f));
                        }
                        
                    }

                }
            }
        }
    }

	/// <summary>
	/// First-fit scan; returns null when every coin is reserved.
	/// </summary>
	public Coin GetCoinFromPull()
	{
        foreach(Coin poll_coin in CoinsPull)
        {
            if(poll_coin.inUse == false)
            {
                return poll_coin;
            }
        }
        return null;
	}

    /// <summary>
    /// Hiding the object is what AllCoinsCompletedMove checks. The position is left where the coin
    /// stopped.
    /// </summary>
    public void ReturnCoinToPull(Coin old_coin)
    {
        old_coin.inUse = false;
        old_coin.rectTransform.gameObject.SetActive(false);
    }

	/// <summary>
	/// Example: with a pool of 10, add_money 3 flies 3 coins, while add_money 50 flies 10 coins but
	/// still credits 50. At zero or below, no coin flies, so nothing is credited.
	/// </summary>
	public void GenerateCoin(Vector3 startPos, int add_money, bool showText = true, bool showParticles = true)
    {
        CoinsNode.gameObject.transform.position = startPos;
        if(showText)
        {
            CoinsText.text = "+" + add_money.ToString();
        }
        else
        {
            CoinsText.text = string.Empty;
        }
        CoinsText.gameObject.SetActive(true);
        CoinsTotal = CoinsPull.Count> add_money ? add_money : CoinsPull.Count ;
        CoinsReward = add_money;
        for (int i = 0; i < CoinsTotal; i++)
        {
            CoinsPull[i].inUse = true;
            CoinsPull[i].rectTransform.gameObject.SetActive(true);
        }
        // Invoke looks the method up by name, so renaming SetCoinsActive needs this string changed
        // too.
        Invoke("SetCoinsActive", 0.05f);
        playVFX = showParticles;
        // Re-enabled here because StartMove turns the animator off.
        _animator.enabled = true;
        _animator.Play("CoinsFlash", 0, 0);
	}

    private void SetCoinsActive()
    {
        for (int i = 0; i < CoinsTotal; i++)
        {
            CoinsPull[i].inUse = true;
            CoinsPull[i].rectTransform.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Movement starts from wherever the animation left the coins.
    /// </summary>
    public void StartMove () {
        _animator.enabled = false;
        CoinsNumber = 0;
        canMove = true;
    }

    public void OnCompleteMove(Coin coin)
    {
        GameController.Instance.audioController.playAudio(null, CoinsSound, true);
        ReturnCoinToPull(coin);
        CoinsNumber++;
        // Clearing canMove inside this branch means the reward is credited once per burst.
        if(AllCoinsCompletedMove() && canMove)
        {
            canMove = false;
            CoinsText.gameObject.SetActive(false);
            CoinsText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            GameController.Instance.canvasGame.AddCoins(CoinsReward);
            if(playVFX)
            {
                addCoinsVFX.transform.position = CoinsTarget.transform.position;
                addCoinsVFX.Play();
            }
        }

    }

    /// <summary>
    /// Checks activeSelf rather than inUse, so it relies on ReturnCoinToPull deactivating each
    /// coin.
    /// </summary>
    private bool AllCoinsCompletedMove()
    {
        for (int i = 0; i < CoinsTotal; i++)
        {
            if(CoinsPull[i].rectTransform.gameObject.activeSelf)
            {
                return false;
            }
        }
        return true;
    }
}
