/*
 * Runs the main menu scene. On start it counts trophies, resets the world index, starts the menu
 * music and fills the coin, medal and diamond labels. It then shows either the daily reward screen
 * or a rate-us prompt. Level buttons reach SelectLevel through the static instance set in Awake,
 * so Awake has to run before any such call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitialSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts, such as LevelButton, can reach this menu without holding a
    /// reference.
    /// </summary>
    public static InitialSceneManager _initialSceneManager;
    public Text coins;
    public Text badges;
    public Text diamonds;

    public int totalTrofys;

    public GameObject dailyRewardScreen;

    public GameObject[] disableOnChestOpen;
    public GameObject keyGroup;

    void Awake()
    {
        _initialSceneManager = this;
    }

	public void Start()
    {
        CalculateTrofys();
        God._god.currentWorld = 0;
        God._god.lastScene = "Inicial";
        SoundManager._soundManager.PlayMainMenuMusic();
        SetCoins();

        string rateUs = PlayerPrefs.GetString("RateUs");

        // The daily reward screen needs all three conditions to be true; if any one fails, control
        // falls through to the rate-us check.
        if (God._god.gotTime && God._god.NewDailyReward(God._god.lastDaily) > 65000 && PlayerPrefs.HasKey("RemoveAds"))
        {
            dailyRewardScreen.SetActive(true);
        }
        else if (Time.time > God._god.rateUsTimer && rateUs != "RateUs")
        {
            LlamaWarning._llamaWarning.RateUs();
            // Moves the next prompt 180 seconds on from the old timer value, for example from 180
            // to 360. This stops the prompt from showing on every return to the menu during that
            // time.
            God._god.rateUsTimer += 180;
        }

        God._god.firtsOpening = false;

        StartCoroutine(PlayInitialVoice());
	}

    public void CalculateTrofys()
    {
        // Reset first, so calling this again does not add to the old total.
        totalTrofys = 0;

        for (int i = 0; i < God._god._wordsData.Length; i++)
        {
            for (int j = 0; j < God._god._wordsData[i].levelsData.Length; j++)
            {
                // Counts each level in every world whose currentTrofy is not 4. For example, two
                // worlds of three levels with one level at 4 gives 5.
                if (God._god._wordsData[i].levelsData[j].currentTrofy != 4)
                {
                    totalTrofys++;
                }
            }
        }
    }

    public IEnumerator PlayInitialVoice()
    {
        // A half-second delay before the voice line.
        yield return new WaitForSeconds(0.5f);
        SoundManager._soundManager.PlayEnterGameVoice();
    }

    public void SelectLevel(int id)
    {
        God._god.currentLevel = id;
        // Reads the level from the current world's data and stores its name on God before the
        // Loading scene opens.
        God._god.levelToBeLoaded = God._god._wordsData[God._god.currentWorld].levelsData[id].levelName;
        SceneManager.LoadScene("Loading");
    }

    public void SetCoins()
    {
        badges.text = God._god.totalMedals.ToString();
        coins.text = God._god.totalCoins.ToString();
        diamonds.text = God._god.totalDiamonds.ToString();

        if (God._god.totalMedals <= 0)
        {
            // The key group shows only when there is at least one medal.
            keyGroup.SetActive(false);
        }
        else
        {
            keyGroup.SetActive(true);
        }
    }

    public void OpenChestScreen(bool b)
    {
        for (int i = 0; i < disableOnChestOpen.Length; i++)
        {
            // Each listed object is set to b, so passing true shows them and false hides them.
            disableOnChestOpen[i].SetActive(b);
        }
    }
}
