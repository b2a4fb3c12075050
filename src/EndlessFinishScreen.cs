/*
 * Shows the results screen at the end of an endless run: it adds the run's coins to the stored
 * total, fills in the coin, medal, diamond and distance texts and flags a new best score. On first
 * enable it plays the screen animation, reveals the collected llama letters one by one, and grants
 * a medal when five letters were gathered. A rewarded video can add the run's coins a second time.
 * The chest and llama box buttons disable this object, so re-enabling it takes the branch that
 * skips the coin award and the animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndlessFinishScreen : MonoBehaviour
{
    public Text totalCoinsText;
    public Text totalMedalsText;
    public Text metersText;
    public Text coinsErnedText;
    public Text xpText;
    public Image barXp;
    public Text totalDiamonds;
    public GameObject newBest;
    public GameObject doubleCoinsBt;
    public GameObject llamaScreen;
    public GameObject btHome;
    public GameObject btRetry;
    public GameObject openChestScreen;
    public Material llamaLetterMaterial;
    public GameObject llamaLettersGroup;
    public MeshRenderer[] llamaLettersMeshRenderer;
    public GameObject chestButton;
    public GameObject newLLamaButton;
    bool video = true;
    bool firstOpen;
    bool calculated;
    public GameObject chestTime;
    public GameObject exclamation;
    public GameObject llamaBoxButton;
    public GameObject llamaBox;
    public GameObject boxButton;
    public Text boxCost;
    public GameObject textUnlockLlama;
    public GameObject boxCostGroup;
    public Image boxImage;
    public GameObject doubleCoinsParticles;
    void OnEnable()
    {
        // firstOpen is set inside SetScreen, so only the first enable adds coinsCollected to
        // totalCoins; any later enable only redraws the texts and shows the buttons at once.
        if (!firstOpen)
        {
            God._god.totalCoins += EndlessSceneManager._endlessSceneManager.coinsCollected;
            SetScreen();
            GetComponent<Animator>().Play("EndlessFinishScreen");
            StartCoroutine(AnimateLLamaLetters());
        }
        else
        {
            SetScreen();
            btHome.SetActive(true);
            btRetry.SetActive(true);
            llamaScreen.SetActive(true);
            chestButton.SetActive(true);
            newLLamaButton.SetActive(true);
            // With all five letters collected, the medal was already granted, so the letter group
            // is hidden on return.
            if (EndlessSceneManager._endlessSceneManager.currentletter == 5)
                llamaLettersGroup.SetActive(false);
        }

    }
    /// <summary>
    /// CheckBestScore also writes the new best, so the comparison updates stored data as well as
    /// the label.
    /// </summary>
    void SetScreen()
    {
        firstOpen = true;
        SetBoxButton();

        totalCoinsText.text = God._god.totalCoins.ToString();
        totalMedalsText.text = God._god.totalMedals.ToString();
        totalDiamonds.text = God._god.totalDiamonds.ToString();
        metersText.text = EndlessSceneManager._endlessSceneManager.points.ToString() + " M";
        coinsErnedText.text = EndlessSceneManager._endlessSceneManager.coinsCollected.ToString();
        if (CheckBestScore())
        {

            newBest.SetActive(true);

        }
        if (God._god.totalMedals > 0)
            exclamation.SetActive(true);
        else
            exclamation.SetActive(false);

    }
    public void SetBoxButton()
    {
        int unlockedLlamas = 0;
        // Counts unlocked llama colours; the box offer appears only while at least one is still
        // locked.
        for (int i = 0; i < God._god._llamaCollorsData.Length; i++)
        {
            if (God._god._llamaCollorsData[i].unlocked)
                unlockedLlamas++;
        }
        if (unlockedLlamas < God._god._llamaCollorsData.Length)
        {
            llamaBoxButton.SetActive(true);
            // Box price rises by 50 per box already opened, e.g. after 3 boxes it costs 500 + 150
            // = 650 coins.
            if (God._god.totalCoins >= 500 + 50 * God._god.llamaBoxOpened)
            {
                textUnlockLlama.SetActive(true);
                boxButton.SetActive(true);
                boxCostGroup.SetActive(false);
                boxImage.color = new Color(boxImage.color.r, boxImage.color.g, boxImage.color.b, 1);
            }
            else
            {
                boxButton.SetActive(false);
                textUnlockLlama.SetActive(false);
                boxCostGroup.SetActive(true);
                // Half alpha greys out the box image when the player cannot afford it, and the
                // price label is shown instead of the open button.
                boxImage.color = new Color(boxImage.color.r, boxImage.color.g, boxImage.color.b, .5f);
                boxCost.text = (500 + 50 * God._god.llamaBoxOpened).ToString();

            }
        }
        else
            llamaBoxButton.SetActive(false);


    }
    public IEnumerator AnimateLLamaLetters()
    {
        yield return new WaitForSeconds(0.3f);
        if (AdsManager._adsManager.VideoIsReady())
            doubleCoinsBt.SetActive(true);
        llamaScreen.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        llamaLettersGroup.SetActive(true);
        yield return new WaitForSeconds(.5f);
        // currentletter is used as a count into llamaLettersMeshRenderer, so it must not exceed
        // that array's length; each letter gets the lit material, a coin sound and a 0.3 s pause.
        for (int i = 0; i < EndlessSceneManager._endlessSceneManager.currentletter; i++)
        {
            llamaLettersMeshRenderer[i].material = llamaLetterMaterial;
            SoundManager._soundManager.PlayCollectCoin();
            yield return new WaitForSeconds(0.3f);
        }
        // Exactly five letters earns one medal after the letter animation has had a second to
        // play.
        if (EndlessSceneManager._endlessSceneManager.currentletter == 5)
        {
            llamaLettersGroup.GetComponent<Animator>().Play("LetterEndlessScreen");
            yield return new WaitForSeconds(1);
            God._god.totalMedals++;
            totalMedalsText.text = God._god.totalMedals.ToString();


        }



        // Navigation buttons appear only after the letter sequence ends, so the player cannot
        // leave mid-animation.
        btHome.SetActive(true);
        btRetry.SetActive(true);
        chestButton.SetActive(true);
        newLLamaButton.SetActive(true);
    }

    public void ShowRewardedVideo()
    {
        doubleCoinsBt.SetActive(false);
        // Clearing the flag before showing the ad stops a reward left over from an earlier video
        // from being granted here.
        AdsManager._adsManager.rewardPlayer = false;
        AdsManager._adsManager.ShowRewardBasedVideo();
        StartCoroutine(GetReward());
    }

    IEnumerator GetReward()
    {
        AnaliticsManager._analiticsManager.VideoCount("Video_2XEndless");
        yield return new WaitForSeconds(0.3f);
        // Polls once per frame until the ads manager sets rewardPlayer; if it never does, no
        // reward is given.
        while (!AdsManager._adsManager.rewardPlayer)
        {
            yield return null;
        }
        doubleCoinsParticles.SetActive(true);
        // Adding coinsCollected again doubles the run's coins, since OnEnable already added them
        // once.
        God._god.totalCoins += EndlessSceneManager._endlessSceneManager.coinsCollected;
        totalCoinsText.text = God._god.totalCoins.ToString();
        // Resets the flag so the next rewarded video starts from false.
        AdsManager._adsManager.rewardPlayer = false;
    }


    public void OpenLlhamaBoxScreen()
    {
 
        llamaScreen.SetActive(false);
        llamaBox.SetActive(true);
        // Disabling this object means the next enable goes through the re-entry branch of
        // OnEnable.
        this.gameObject.SetActive(false);
    }

   public void OpenChestTimeGroup()
    {
        llamaScreen.SetActive(false);
        chestTime.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public bool CheckBestScore()
    {
        // Uses <=, so equalling the best score also counts as a new best.
        if (God._god.bestScoreEndless <= EndlessSceneManager._endlessSceneManager.points)
        {
            God._god.bestScoreEndless = EndlessSceneManager._endlessSceneManager.points;
            return true;
        }
        else
            return false;
    }

    public void HomeScreen()
    {
        EndlessSceneManager._endlessSceneManager.HomeScreen();
    }

    public void Retry()
    {
        EndlessSceneManager._endlessSceneManager.Retry();
        // Saves after asking the scene manager to restart the run.
        God._god.SaveGame();

    }
    public void GetConis()
    {
    }

}
