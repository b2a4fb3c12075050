/*
 * Runs the endless-run scene. Start launches three coroutines: SceneBuilder spawns level blocks
 * ahead of the character and destroys the oldest, CameraControll follows the character and turns
 * forward progress into points, and StartAnimation plays the intro before starting the run. Coins
 * and letters are placed from fixed pools, and their pickups share one ring of effect objects. On
 * death, a run above 100 points gets one offer to continue, paid with coins or a rewarded video.
 * ContinueRestart then moves the character back to the origin, swaps in the current world's
 * restart blocks and starts fresh builder and camera loops; otherwise the completion canvas is
 * shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class EndlessSceneManager: MonoBehaviour
{
   /// <summary>
   /// Set in Awake so blocks, coins and letters can reach this manager without a reference.
   /// </summary>
   public static EndlessSceneManager _endlessSceneManager;
   public GameObject llamaSpirit;
   public GameObject touchCanvas;

   public GameObject fire;
   public int points;
   public Text pointsText;

   public GameObject continueGroup;
   public Image continueTimer;
   public Text bestScoreTxt;
   public Text coinsRevive;
   /// <summary>
   /// Set once a continue is paid for. SceneBuilder then skips the starter setup, and ContinueTimer
   /// skips the end screen.
   /// </summary>
   bool continued;
   /// <summary>
   /// Limits the continue offer to one per scene load.
   /// </summary>
   bool revive;
   /// <summary>
   /// The character x at which the last point was given.
   /// </summary>
   float lastScoredX;
   
   /// <summary>
   /// Point thresholds per world, indexed with currentWorldTiles - 1.
   /// </summary>
   public int[] worldsDistaces;
   
   public GameObject blood;
   public GameObject endlessCompleteCanvas;

   public int coinsCollected;
   public Text coinsText;

   public Text medalContinue;
   
   /// <summary>
   /// A ring of reused coins: currentCoin wraps to 0, so the oldest placed coin is moved when a new
   /// one is needed.
   /// </summary>
   public GameObject[] coinsPool;
   public int currentCoin;
   /// <summary>
   /// Shared by coin and letter pickups, with one wrapping index.
   /// </summary>
   public GameObject[] coinsFx;
   public int currentCoinFx;
   
   public bool started;
   public bool ended;
   
   /// <summary>
   /// Only the last entry is used, as the anchor for firstBlock.
   /// </summary>
   public GameObject[] starterBlock;
   public int blockSize;
   int currentStarterBlock;
   public float distance;
   Transform _currentBlockTransform;
   public GameObject firstBlock;
   #region world block
   [System.Serializable]
   public class WorldBlocks
   {
      public GameObject transitionBlock;
      public GameObject[] _blocks;
      public GameObject[] restartBlockGroup;
   }
   /// <summary>
   /// One entry per world. currentWorldTiles is 1-based, so entry 0 serves world 1.
   /// </summary>
   public WorldBlocks[] _worldBlocks;

   int currentLevelBlock;
   public int currentWorldTiles = 1;
   float gameLevel;
   #endregion

   public GameObject screenLight;
   public float smoth;
   public float offsetX;
   public float offsetY;
   public float minY;
 
 
    public Transform _camTransform;
    Vector3 cameraTarget;
    float initialGravitScale;
    float initialVel;
    float initialJumpHeight;
    
    public GameObject[] llamaLettersPrefabs;
    public GameObject[] llamaLettersCanvas;
    public GameObject llamaLettersCanvasGroup;
    public int currentletter;

    /// <summary>
    /// Each spawn appends a block and destroys the first entry, so this works as a fixed-length
    /// queue of live blocks in spawn order.
    /// </summary>
    public List<GameObject> blocksInScene = new List<GameObject>();

    /// <summary>
    /// Compared against an integer roll of 0 to 9. A value of 7 accepts rolls 0 to 6, so 7 chances
    /// in 10.
    /// </summary>
    public float llamaLetterChance;
    /// <summary>
    /// Letters are placed at least 20 units apart in x. ContinueRestart resets this to 0.
    /// </summary>
    int lastLetterPos;

    void Awake()
    {
     
       _endlessSceneManager = this;
    }
    // Use this for initialization
    void Start()
    {
       SoundManager._soundManager.PlayHuntInGameMusic();
       StartCoroutine(SceneBuilder());
       StartCoroutine(CameraControll());
       StartCoroutine(StartAnimation());
       
       // Records the character's gravity, top speed and jump height as they stand at scene start.
       initialGravitScale = CharacterEndless._character._rigidbody.gravityScale;
       initialVel = CharacterEndless._character.maxVel;
       initialJumpHeight  = CharacterEndless._character.jumpHeight;

       // A zero best score leaves the label with whatever text it already has.
       if (God._god.bestScoreEndless> 0)
       {
          bestScoreTxt.text = LocalizationManager.Localize("[BEST_SCORE]") + "\n" + God._god.bestScoreEndless + "M";
       }

       // The integer overload excludes its maximum, so the chance is 6, 7, 8 or 9.
       llamaLetterChance = Random.Range(6, 10);
    }


    public void SetLlamaLetter(Vector3 v)
    {
       // currentletter counts collected letters, not placed ones. The same uncollected prefab is
       // therefore moved to each qualifying spot, and nothing is placed once all are collected.
       if (currentletter >= llamaLettersPrefabs.Length || v.x-lastLetterPos < 20)
       {
          return;
       }

       // An integer from 0 to 9, stored as a float.
       float roll = Random.Range(0, 10);

       if (roll < llamaLetterChance)
       {
          lastLetterPos = (int)v.x; 
          llamaLettersPrefabs[currentletter].transform.position = v;
          llamaLettersPrefabs[currentletter].SetActive(true);
       }
    }
    public void CollectLlamaLetter(Vector3 v)
    {
       currentletter++;
       coinsFx[currentCoinFx].transform.position = v;
       coinsFx[currentCoinFx].SetActive(true);
       currentCoinFx++;
       if (currentCoinFx >= coinsFx.Length)
       {
          currentCoinFx = 0;
       }
       StartCoroutine(LlamaLettersCanvasEffect());
       SoundManager._soundManager.PlayCollectCoin();
       SoundManager._soundManager.PlayGetArtefact();
    }

    /// <summary>
    /// Lights the icons for letters 0 to currentletter-1 and shows the group for 3 s. A second
    /// pickup within that time does not extend it, because the earlier coroutine still hides the
    /// group at its own mark.
    /// </summary>
    public IEnumerator LlamaLettersCanvasEffect()
    {
           for(int a = 0; a < currentletter; a++)
           {
              llamaLettersCanvas[a].SetActive(true);
           }
           llamaLettersCanvasGroup.SetActive(true);
           yield return new WaitForSeconds(3);
           llamaLettersCanvasGroup.SetActive(false);
    }
    public void SetCoinPosition(Vector3 v)
    {
       // After coinsPool.Length placements, the next call reuses the first coin even if it is
       // still on screen.
       coinsPool[currentCoin].SetActive(true);
       coinsPool[currentCoin].transform.position = v;
       currentCoin ++;
       if (currentCoin >= coinsPool.Length)
       {
          currentCoin = 0;
       }
    }
    public void CollectCoin(Vector3 v,GameObject g)
    {
       coinsCollected++;
       coinsText.text = coinsCollected.ToString();
       // Switching the pooled effect off before moving it and switching it back on restarts it,
       // even when that slot is still playing.
       coinsFx[currentCoinFx].SetActive(false);
       // The coin that was hit is hidden so the pool can place it again.
       g.SetActive(false);
       coinsFx[currentCoinFx].transform.position = v;
       coinsFx[currentCoinFx].SetActive(true);
       currentCoinFx ++;
       if (currentCoinFx >= coinsFx.Length)
       {
          currentCoinFx = 0;
       }
       SoundManager._soundManager.PlayCollectCoin();
    }
    public void StartRun()
    {
       CharacterEndless._character.EndlssRunerStart();
       started = true;
    }

    /// <summary>
    /// 0.3 s pause, then the 1.15 s start animation, then the run begins.
    /// </summary>
    public IEnumerator StartAnimation()
    {
       yield return new WaitForSeconds(0.3f);
       CharacterEndless._character._anim.Play("EndlessStart");
       yield return new WaitForSeconds(1.15f);
       StartRun();

    }
    
   public IEnumerator CameraControll()
   {
      // Waits until the run has actually started before taking the scoring baseline.
      while (CharacterEndless._character._state == CharacterEndless.State.Stoped)
      {
         yield return null;
      }
      lastScoredX = CharacterEndless._character._transform.position.x;
      bool following = true;
      while(following)
      {
         // Follows only while the character is unfinished and moving in direction 1. Once either
         // fails, this loop ends for good.
         if(!CharacterEndless._character.finished && CharacterEndless._character._direction ==1)
         {
            // Only x tracks the character. Height stays at offsetY and depth is kept.
            cameraTarget = new Vector3(CharacterEndless._character._transform.position.x + offsetX , offsetY , _camTransform.position.z);
            // Moves a fraction of the gap each frame. With smoth 5 at 60 fps, that is about 8% per
            // frame.
            _camTransform.position = Vector3.Lerp(_camTransform.position , cameraTarget , Time.deltaTime * smoth);

            // At most one point per frame, and lastScoredX jumps to the current x, so distance
            // beyond 0.5 in a single frame is not counted. Small steady steps over 10 units give 20
            // points.
            if (CharacterEndless._character._transform.position.x - lastScoredX > 0.5f)
            {
               lastScoredX = CharacterEndless._character._transform.position.x;
               points ++;
               SetCanvansPoints();
            }
         }
         else
         {
            following = false;
         }
         yield return null;
      }
   }

   public void SetCanvansPoints()
   {
      pointsText.text = points + " M";
   }
   public IEnumerator SceneBuilder()
   {
      // When set, the next spawn uses the world's transition block instead of a random one.
      bool transition = false;
      // On a continue, ContinueRestart has already set the anchor block and blockSize, so this
      // setup is skipped.
      if (continued == false)
      {
         currentStarterBlock = starterBlock.Length - 1;
         blockSize = starterBlock[currentStarterBlock].GetComponent<EndlessBlock>().blockSize;
         _currentBlockTransform = starterBlock[currentStarterBlock].transform;
         gameLevel = 0;
         blockSize = firstBlock.GetComponent<EndlessBlock>().blockSize;
         // firstBlock is placed directly after the last starter block, at the starter's x plus the
         // starter's size.
         firstBlock.transform.position = new Vector3(_currentBlockTransform.position.x + starterBlock[currentStarterBlock].GetComponent<EndlessBlock>().blockSize, 0, 0);
         firstBlock.SetActive(true);
         _currentBlockTransform = firstBlock.transform;
         blockSize = _currentBlockTransform.GetComponent<EndlessBlock>().blockSize;
      }
      
      // A continue starts a new instance of this loop.
      while (!ended && !CharacterEndless._character.finished)
      {

         distance = CharacterEndless._character._transform.position.x;
         // blockSize is an int, so the quarter is rounded down. For a block at x 20 with size 10,
         // spawning starts once the character passes x 22.
         if(distance > _currentBlockTransform.position.x + blockSize / 4 )
         {

            float currentBlockX = _currentBlockTransform.position.x;
            currentLevelBlock ++;
            if (currentLevelBlock >= _worldBlocks[currentWorldTiles-1]._blocks.Length )
            {
               currentLevelBlock = 0;
            }
            
            GameObject lastBlock;
            if (!transition)
            {
               
               // Picks a prefab at random from the current world's list.
               int a = Random.Range(0, _worldBlocks[currentWorldTiles-1]._blocks.Length);
               lastBlock = Instantiate(_worldBlocks[currentWorldTiles-1]._blocks[a]);
            }
            else
            {
               lastBlock = Instantiate(_worldBlocks[currentWorldTiles-1].transitionBlock);
               transition = false;
            }


           
            // The size is read from the block being left, so the new block sits right after it:
            // previous at x 20 with size 10 puts the new one at 30. The spawn test above then
            // pairs the new block's x with the old block's size.
            blockSize = _currentBlockTransform.GetComponent<EndlessBlock>().blockSize;
            _currentBlockTransform = lastBlock.transform;
            lastBlock.transform.position = new Vector3(currentBlockX + blockSize, 0, 0);
            lastBlock.SetActive(true);
            blocksInScene.Add(lastBlock);

            // Keeps the queue length fixed by dropping the oldest block.
            lastBlock = blocksInScene[0];
            blocksInScene.RemoveAt(0);
            Destroy(lastBlock);

            // Advances only while a further threshold exists. With thresholds {100, 300}, reaching
            // 101 points moves to world 2, whose transition block is the next one spawned; world 2
            // is then final.
            if (worldsDistaces[currentWorldTiles - 1] < points && currentWorldTiles < worldsDistaces.Length)
            {
               currentWorldTiles += 1;
               transition = true;
            }
            
            // Raises difficulty once per spawned block until top speed reaches 4. Each step adds
            // 0.1 speed, 0.4 jump height and 0.4 gravity.
            if (CharacterEndless._character.maxVel < 4)
            {
               CharacterEndless._character.maxVel += 0.1f;
               CharacterEndless._character.jumpHeight += 0.4f;
               CharacterEndless._character._rigidbody.gravityScale += 0.4f;
            }
         }
         yield return null;
      }
   }

   public void LhamaDeath(Vector3 v)
   {
      // Switching blood off first restarts its effect at the new spot.
      blood.SetActive(false);
      
      blood.transform.position = v;
      blood.SetActive(true);
      touchCanvas.SetActive(false);
      fire.SetActive(false);
      
      Instantiate(llamaSpirit, new Vector3(v.x,v.y - 0.2f,v.z), Quaternion.identity);
      
      // The offer comes only once and only above 100 points. Any other death goes straight to the
      // completion screen.
      if (!revive && points > 100)
      {
         revive = true;
         StartCoroutine(ContinueTimer());
      }
      else
      {
         fire.SetActive(false);
         endlessCompleteCanvas.SetActive(true);
         SoundManager._soundManager.PlayHuntVictoryMusic();
      }
      
   }

   public IEnumerator ContinueTimer()
   {
      continueGroup.SetActive(true);
      medalContinue.text = God._god.totalCoins.ToString();
      // The price uses integer division: 157 points cost 30 + 15 = 45.
      coinsRevive.text = (30 + (points / 10)).ToString();
      // The bar drops by 0.05 per frame, not per second, so it lasts 120 frames, about 2 s at 60
      // fps, with fillAmount going from 1 to 0.
      float factor = 0.05f;
      float cTimer = 6;
      while (cTimer > 0)
      {
         cTimer -= factor;
         continueTimer.fillAmount = cTimer / 6;
         yield return null;
      }

      // Only a paid continue stops the end screen once the bar runs out.
      if (!continued)
      {
         continueGroup.SetActive(false);
         fire.SetActive(false);
         endlessCompleteCanvas.SetActive(true);
         SoundManager._soundManager.PlayHuntVictoryMusic();
      }
   }

   public void UseMedal()
   {
      // A balance that covers the price is enough: at 250 points the cost is 55, so 55 coins do.
      if (God._god.totalCoins >= 30 + points / 10)
      {
         // With too few coins nothing happens, and the offer stays open until the bar empties.
         continued = true;
         God._god.totalCoins -= 30 + points / 10;
         continueGroup.SetActive(false);
         StartCoroutine(ContinueRestart());
      }
   }
   public void RewardVideo()
   {
      // The flag is cleared first, so only a reward from this video ends GetReward's wait.
      AdsManager._adsManager.rewardPlayer = false;
      AdsManager._adsManager.ShowRewardBasedVideo();
      StartCoroutine(GetReward());
   }

private IEnumerator GetReward()
{
   AnaliticsManager._analiticsManager.VideoCount("Video_Revive");
   while (!AdsManager._adsManager.rewardPlayer)
   {
      // The countdown ran out or a medal was used first: a later reward revives nothing.
      if (!continueGroup.activeSelf) yield break;
      yield return null;
   }

   // Setting this before the timer runs out keeps ContinueTimer from showing the end screen.
   continued = true;
   AdsManager._adsManager.rewardPlayer = false;
   StartCoroutine(ContinueRestart());
}

   public IEnumerator ContinueRestart()
   {
      yield return new WaitForSeconds(0.1f);
      continueGroup.SetActive(false);
      screenLight.SetActive(true);
      yield return new WaitForSeconds(0.3f);
      cameraTarget = new Vector3(0f, 0.5f , 0);
      _camTransform.position = cameraTarget;
      // Lets letters be placed again from x 20 onward.
      lastLetterPos = 0;
      
      CharacterEndless._character._transform.position = new Vector3(0, 0.3f , -0.1f);
      CharacterEndless._character.Revive();
      touchCanvas.SetActive(true);
      fire.SetActive(true);
      
      // Clears every placed coin from the old section.
      for (int a = 0; a < coinsPool.Length; a++)
      {
         coinsPool[a].SetActive(false);
      }

      // The three restart blocks go through the same append-and-destroy step as spawned blocks, so
      // they end up at the tail of the queue. They are existing objects, not copies, so they too
      // are destroyed once they reach the front.
      for (int a = 0; a < 3; a++)
      {
         _worldBlocks[currentWorldTiles-1].restartBlockGroup[a].SetActive(true);
         blocksInScene.Add(_worldBlocks[currentWorldTiles-1].restartBlockGroup[a]);
         GameObject lastBlock = blocksInScene[0];
         blocksInScene.RemoveAt(0);
         Destroy(lastBlock);
      }
      
      // Without this, the character would have to pass its death x again before scoring resumes.
      lastScoredX = CharacterEndless._character._transform.position.x;
      // The third restart block becomes the anchor that SceneBuilder extends from, since continued
      // now skips its starter setup.
      blockSize = _worldBlocks[currentWorldTiles-1].restartBlockGroup[2].GetComponent<EndlessBlock>().blockSize;
      _currentBlockTransform = _worldBlocks[currentWorldTiles-1].restartBlockGroup[2].transform;
      StartCoroutine(SceneBuilder());
      StartCoroutine(CameraControll());
   }



   public void Retry()
   {
      // Goes through the Loading scene when removeAds is 0 and adsTimer has passed; otherwise
      // Endless is reloaded directly.
      if (God._god.removeAds == 0 && God._god.adsTimer < Time.time)
      {
         God._god.levelToBeLoaded = "Endless";
         God._god.loadingWaitTime = 1;
         UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
      }
      else
      {
         UnityEngine.SceneManagement.SceneManager.LoadScene("Endless");
      }
   }
   public void HomeScreen()
   {
      // The Loading scene is told which scene to open next and how long to wait.
      God._god.levelToBeLoaded = "Inicial";
      God._god.loadingWaitTime = 1;
      UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
   }
}
