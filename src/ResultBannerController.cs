/*
 * Places a best-score banner at a given z and tracks how far the player object has moved past it.
 * Past 1 unit it highlights the best score once; past dissappearDistance it hides itself.
 */
using UnityEngine;

public class ResultBannerController : MonoBehaviour {

    public TMPro.TextMeshProUGUI bestResultText;
    public float dissappearDistance = 10f;
    VanDammeController vanDamm;
    bool isHided;
    bool isBestScoreShown;

    public void ShowBanner(float posZ, int bestScore)
    {
        // Update reads this reference, so ShowBanner must run before the banner is active.
        vanDamm = GameController.Instance.vanDamme;
        isHided = false;
        isBestScoreShown = false;
        gameObject.SetActive(true);
        this.transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
        bestResultText.text = bestScore.ToString();
    }

    public void HideBanner()
    {
        isHided = true;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if(isHided)
        {
            return;
        }
        float distance = vanDamm.transform.position.z - this.transform.position.z;

        // isBestScoreShown keeps the highlight from firing on every frame.
        if(!isBestScoreShown && distance > 1f)
        {
            GameController.Instance.canvasGame.topPanel.BestScoreYellow();
            isBestScoreShown = true;
        }

       
        if (distance > dissappearDistance)
        {
            HideBanner();
        }
    }
}
