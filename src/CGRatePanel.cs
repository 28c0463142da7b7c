using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rate-us dialog from the Resources prefab "RatePanel". Each show counts in PlayerPrefs
/// "RateUsCount"; GameController stops showing it after four shows or once the game is rated.
/// </summary>
public class CGRatePanel : MonoBehaviour
{
    public List<CGStarRate> stars;
    public CGRateCloud cloud;
    /// <summary>
    /// A rating of this many stars or more opens the store page.
    /// </summary>
    public int storeRate = 4;

    private int rate;

    public void Show()
    {
        gameObject.SetActive(true);
        rate = 0;

        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].pressAction = StarPressed;
            stars[i].SetNotActive();
        }

        // The cloud's quote ends with the StartIdle animation event.
        cloud.GetComponent<Animator>().SetBool("ShowQuote", true);

        PlayerPrefs.SetInt("RateUsCount", PlayerPrefs.GetInt("RateUsCount", 0) + 1);
        PlayerPrefs.Save();
        // The prompt waits for the next lottery win rather than coming back after every game.
        SaveManager.playersDataSave.GamesPlayedAfterLottery = -1;
        SaveManager.Instance.playersData.SaveData();
    }

    /// <summary>
    /// Stars up to and including starInd light up; the rating is starInd + 1.
    /// </summary>
    private void StarPressed(int starInd)
    {
        rate = starInd + 1;

        for (int i = 0; i < stars.Count; i++)
        {
            if (i <= starInd)
            {
                stars[i].SetActive();
            }
            else
            {
                stars[i].SetNotActive();
            }
        }
    }

    public void RateButtonPressed()
    {
        if (rate == 0)
        {
            return;
        }

        SaveManager.playersDataSave.alreadyRated = true;
        SaveManager.Instance.playersData.SaveData();

        if (rate >= storeRate)
        {
            Application.OpenURL(SaveManager.gameUrl);
        }
        Close();
    }

    public void CloseButtonPressed()
    {
        Close();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    /// <summary>
    /// The menu was held back while the panel showed, so it comes now. Destroy is deferred to the
    /// end of the frame, so the Escape that closes the panel does not also quit the game.
    /// </summary>
    private void Close()
    {
        Destroy(gameObject);
        GameController.Instance.PrestartMenu(0f, 1.4f);
    }
}
