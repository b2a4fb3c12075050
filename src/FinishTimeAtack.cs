/*
 * Drives the results screen of a timed level. The first time it is enabled it runs SetScreen,
 * which grades the finish time against the level's gold and silver limits and stores a new best
 * time and trophy in the global save data. It then reveals three reward rows in turn, granting
 * coins or a medal for each trophy tier newly reached. Later enables only refresh the currency
 * labels and the box button. The amounts granted are totalled so a rewarded video can pay them
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinishTimeAtack : MonoBehaviour
{
    public GameObject _particles;
  public Material[] _materials;
  public GameObject trofeu;
  public Text currentTime;
  public Text bestTime;
  public Text coins;
  public Text ribonText;
  public GameObject newBest;

  public Image[] trofeus;
  public Color[] corestrofeus;
  public GameObject fogos;

  public Transform medals;
  
  public GameObject btHome;
  public GameObject btRetry;
  public GameObject btNextScene;
  public GameObject btLlama;

  public Text badges;
  public Text diamonds;
  
  public Color[] _backcolors;
  public Image[] _backTrof;
  public GameObject[] _rewards;
  public GameObject[] rewardGroup;
  public Text[] trofyTimes;
  /// <summary>
  /// The back key is ignored until the reveal in SetScreen has finished.
  /// </summary>
  bool  canBack;

  public GameObject videoBt;
  public GameObject chestBt;
  /// <summary>
  /// Totals of what this screen granted, paid out again by GetReward.
  /// </summary>
  int coinsPrize;
  int medalPrize;
  public GameObject coinsFx;
  
  public Text[] prizeNumber;
  public Image[] prizeIcon;

  public GameObject chestTime;

  public GameObject exclamation;

   public GameObject llamaBoxButton;
   public GameObject llamaBox;
   public GameObject boxButton;
   public Text boxCost;
   public GameObject textUnlockLlama;
   public GameObject boxCostGroup;
   public Image boxImage;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && canBack)
        {
            InGameSceneManager._inGameSceneManager.HomeScreen();
        }
    }

    /// <summary>
    /// True only until the first SetScreen starts.
    /// </summary>
    bool setScreen = true;
    private void OnEnable()
    {
       SoundManager._soundManager.StopAllCoroutines();
       
       SetCoins();
       if (setScreen)
       {
           StartCoroutine(SetScreen()); 
       }
       else
       {
           SetBoxButton();
       }
    }

    public void SetBoxButton()
    {
        // Once every colour is unlocked the box button is hidden.
        int unlockedLlamas = 0;
        for(int i = 0; i < God._god._llamaCollorsData.Length;i++)
        {
            if(God._god._llamaCollorsData[i].unlocked)
            {
                unlockedLlamas ++;
            }
        }
        
        if (unlockedLlamas < God._god._llamaCollorsData.Length)
        {
            llamaBoxButton.SetActive(true);
            
            
            // The price rises by 50 per box opened: after 3 boxes it is 650. When it is affordable
            // the button is live at full opacity; otherwise the cost is shown and the image drops
            // to half alpha.
            if (God._god.totalCoins >= 500 + (50 * God._god.llamaBoxOpened))
            {
               
                textUnlockLlama.SetActive(true);
                boxButton.SetActive(true);
                boxCostGroup.SetActive(false);
                boxImage.color = new Color(boxImage.color.r,boxImage.color.g,boxImage.color.b,1);
            }
            else
            {
                boxButton.SetActive(false);
                textUnlockLlama.SetActive(false);
                boxCostGroup.SetActive(true);
                boxImage.color = new Color(boxImage.color.r,boxImage.color.g,boxImage.color.b,0.5f);
                boxCost.text = (500 + (50 * God._god.llamaBoxOpened)).ToString();
            }
            
           
        }
        else
        {
            llamaBoxButton.SetActive(false);
        }
    }

    public void Retry()
  {
      InGameSceneManager._inGameSceneManager.Retry();
  }
  public void NextScene()
  {
      InGameSceneManager._inGameSceneManager.NextScene();
  }
  public void HomeSceen()
  {
      InGameSceneManager._inGameSceneManager.HomeScreen();
  }

  public void LlamaScreen()
  {
      
  }
  
  public void SetCoins()
  {
      coins.text = God._god.totalCoins.ToString();
      badges.text = God._god.totalMedals.ToString();
      diamonds.text = God._god.totalDiamonds.ToString();
      // The marker shows whenever any medals are held.
      if (God._god.totalMedals > 0)
      {
          exclamation.SetActive(true);
      }
      else
      {
          exclamation.SetActive(false);
      }
  }

  public void OpenChestTimeGroup()
  {
      chestTime.SetActive(true);
  }
  IEnumerator SetScreen()
  {
     
    // Cleared first, so enabling the screen again will not rerun the reveal.
    setScreen = false;
    float time = InGameSceneManager._inGameSceneManager.finishTime;
    int currentLevel = God._god.currentLevel;
    int currentWorld = God._god.currentWorld;
    // The trophy held before this run. Place 1 is gold, 2 silver and 3 bronze, and the code treats
    // any value above 3 as no trophy yet.
    int lastPlace = God._god._wordsData[currentWorld].levelsData[currentLevel].currentTrofy;
    
    God._god._wordsData[currentWorld].levelsData[currentLevel].llama = true;
    
    // World 2 with level index 0 gives the key [W2_L1].
    string levelName = "[W" + God._god.currentWorld + "_L" + (God._god.currentLevel + 1) + "]";
    ribonText.text = LocalizationManager.Localize(levelName);
    
    int place;
    // The limits are strict: a time equal to the gold limit gets place 2. Every finish gets at
    // least place 3.
    if (time < God._god._wordsData[currentWorld].levelsData[currentLevel].gold)
    {
      _particles.SetActive(true);
      place = 1;
      // A stored best of 0 counts as no best yet.
      if (God._god._wordsData[currentWorld].levelsData[currentLevel].bestTime > time || God._god._wordsData[currentWorld].levelsData[currentLevel].bestTime == 0)
      {
        fogos.SetActive(true);
      }
    }
    else if (time < God._god._wordsData[currentWorld].levelsData[currentLevel].silver)
    {
      place = 2;
    }
    else
    {
      place = 3;
    }
    
    // Indexed by place 1 to 3, so _materials needs at least four entries.
    trofeu.GetComponent<MeshRenderer>().material = _materials[place];

    float shownTime = time;
    // For 75.437 s this gives 1 min, 15 s and 43.7 hundredths, which the 00 format rounds to 44.
    int wholeSeconds = (int)time;
    int minutes = wholeSeconds / 60;
    int seconds = wholeSeconds % 60;
    float hundredths = (shownTime - wholeSeconds) * 100;

    // Caps the value so that 0.996 s shows as 99 rather than rounding up to 100.
    if (hundredths > 99)
    {
      hundredths = 99;
    }

    currentTime.text = System.String.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);

    // A new best stores both the time and its place. The best-time label then shows this run's
    // time.
    if (God._god._wordsData[currentWorld].levelsData[currentLevel].bestTime > time || God._god._wordsData[currentWorld].levelsData[currentLevel].bestTime == 0)
    {
        God._god._wordsData[currentWorld].levelsData[currentLevel].bestTime = time;
        God._god._wordsData[currentWorld].levelsData[currentLevel].currentTrofy = place;
      
      newBest.SetActive(true);
        SoundManager._soundManager.PlayBestScore();
    }
    else
    {
        
        // The same variables are reused to format the stored best for the best-time label.
        shownTime = God._god._wordsData[currentWorld].levelsData[currentLevel].bestTime;
        wholeSeconds = (int)God._god._wordsData[currentWorld].levelsData[currentLevel].bestTime;
        minutes = wholeSeconds / 60;
        seconds = wholeSeconds % 60;
        hundredths = (shownTime - wholeSeconds) * 100;

        if (hundredths > 99)
        {
            hundredths = 99;
        }
    }
    bestTime.text = System.String.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);

    // Colours the icon for the stored tier and every lower tier. A stored place of 2 colours the
    // silver and bronze icons.
    for (int i = 3; i > 0; i--)
    {
      if(God._god._wordsData[currentWorld].levelsData[currentLevel].currentTrofy <= i)
      {
        trofeus[i - 1].color = corestrofeus[i - 1];
      }
      
    }

    yield return new WaitForSeconds(1f);

    SoundManager._soundManager.PlayCompleteLevelVoice();
    rewardGroup[0].SetActive(true);
    // Each row grants its prize only when the run first reaches that tier: bronze pays 40 coins,
    // silver 60 and gold 1 medal. A tier already held hides the prize, and an unreached tier shows
    // the time limit needed for it.
    if (lastPlace > 3 && God._god._wordsData[currentWorld].levelsData[currentLevel].currentTrofy <= 3)
    {
      _backTrof[0].color = _backcolors[1];
      SoundManager._soundManager.PlayUnlockLevel();
      trofyTimes[0].text = LocalizationManager.Localize("[REACHED]");
      
      God._god.totalCoins += 40;
      coinsPrize += 40;
      prizeIcon[0].color = Color.white;
      prizeNumber[0].color = Color.white;
      SetCoins();
      yield return new WaitForSeconds(0.6f);
    }
    else if(lastPlace <= 3)
    {
      _rewards[0].SetActive(false);
      trofyTimes[0].text = LocalizationManager.Localize("[COLLECTED]");
      yield return new WaitForSeconds(0.1f);
    }
    rewardGroup[1].SetActive(true);
    if (lastPlace > 2 && God._god._wordsData[currentWorld].levelsData[currentLevel].currentTrofy <= 2)
    {
      _backTrof[1].color = _backcolors[1];
      SoundManager._soundManager.PlayUnlockLevel();

      God._god.totalCoins += 60;
      coinsPrize += 60;
      trofyTimes[1].text = LocalizationManager.Localize("[REACHED]");
      prizeIcon[1].color = Color.white;
      prizeNumber[1].color = Color.white;
      SetCoins();
      yield return new WaitForSeconds(0.6f);
       
    }
    else if (lastPlace <= 2)
    {
      _rewards[1].SetActive(false);
      trofyTimes[1].text = LocalizationManager.Localize("[COLLECTED]");
      yield return new WaitForSeconds(0.1f);
    }
    else
    {
      shownTime = God._god._wordsData[currentWorld].levelsData[currentLevel].silver;
      wholeSeconds = (int)God._god._wordsData[currentWorld].levelsData[currentLevel].silver;
      minutes = wholeSeconds / 60;
      seconds = wholeSeconds % 60;
      hundredths = (shownTime - wholeSeconds) * 100;

      if (hundredths > 99)
      {
          hundredths = 99;
      }
      trofyTimes[1].text = System.String.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);
      yield return new WaitForSeconds(0.1f);
    }

    rewardGroup[2].SetActive(true);
    if (lastPlace > 1 && God._god._wordsData[currentWorld].levelsData[currentLevel].currentTrofy <= 1)
    {
      _backTrof[2].color = _backcolors[1];
      SoundManager._soundManager.PlayUnlockLevel();
      trofyTimes[2].text = LocalizationManager.Localize("[REACHED]");
      God._god.totalMedals += 1;
      medalPrize += 1;
      prizeIcon[2].color = Color.white;
      prizeNumber[2].color = Color.white;
      SetCoins();
      yield return new WaitForSeconds(0.6f);
    }
    else if (lastPlace <= 1)
    {
      _rewards[2].SetActive(false);
      trofyTimes[2].text = LocalizationManager.Localize("[COLLECTED]");
      yield return new WaitForSeconds(0.1f);
    }
    else
    {
      shownTime = God._god._wordsData[currentWorld].levelsData[currentLevel].gold;
      wholeSeconds = (int)God._god._wordsData[currentWorld].levelsData[currentLevel].gold;
      minutes = wholeSeconds / 60;
      seconds = wholeSeconds % 60;
      hundredths = (shownTime - wholeSeconds) * 100;

      if (hundredths > 99)
      {
          hundredths = 99;
      }
      trofyTimes[2].text = System.String.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);
      yield return new WaitForSeconds(0.1f);
    }
    
      // Refreshed after the grants, so affordability reflects the new coin total.
      SetBoxButton();
    
    btHome.SetActive(true);
    btNextScene.SetActive(true);
    btRetry.SetActive(true);
    
    chestBt.SetActive(true);
    
    canBack = true;
    fogos.SetActive(false);
  }

  public void OpenLlhamaBoxScreen()
  {
      llamaBox.SetActive(true);
  }

  public void ShowRewardedVideo()
  {
      // The button is hidden on use, and the reward flag is cleared so only this video's reward
      // counts.
      videoBt.SetActive(false);
      AdsManager._adsManager.rewardPlayer = false;
      AdsManager._adsManager.ShowRewardBasedVideo();
      StartCoroutine(GetReward());
  }

  IEnumerator GetReward()
  {
      AnaliticsManager._analiticsManager.VideoCount("Video_Key");
      yield return new WaitForSeconds(0.3f);
      while (!AdsManager._adsManager.rewardPlayer)
      {
          yield return null;
      }

      // Pays this screen's grants a second time. If bronze and silver were newly reached here,
      // that is another 100 coins; with nothing granted, nothing is added.
      God._god.totalCoins += coinsPrize;
      God._god.totalMedals += medalPrize;
      if (coinsPrize != 0)
      {
          coinsFx.SetActive(true);
      }
      
      SetCoins();
      AdsManager._adsManager.rewardPlayer = false;
      
  }
    
}
