/*
 * Runs the flow of a hunt (challenge) level through a static instance set in Awake. It labels the
 * ribbons with God's huntLevel, hides the start prompt when the run begins, and runs the victory
 * and death sequences. Its button handlers then load the next hunt scene from the current world's
 * levelsData or go home. The character calls StartRun, LevelCompleted, CompleteLevel and
 * DeathRestart. CompleteLevel must run before NextScene for NextScene to move on to a new hunt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChalengeLevelManager : MonoBehaviour {
    public static ChalengeLevelManager _chalengeLevelManager;
    public GameObject touchCanvas;
    public GameObject touchStart;
    public GameObject cenario;
    public GameObject blood;
    public GameObject llamaCanvas;
    public GameObject challengeLevelScreen;
    public GameObject dieScreen;

    public GameObject huntRibbon;
    public Text huntRibbonText;
    public Text huntRibbonCompleteText;
    public Text huntRibbonFailedText;

    public Animator screenLight;

    void Awake() {
        // Last Awake wins; Character and other scripts reach this manager only through this field.
        _chalengeLevelManager = this;
    }

    void Start () {
        // Frees assets left by the previous scene, then forces a garbage collection before play
        // begins.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        huntRibbonText.text = LocalizationManager.Localize("[HUNT]") + " " + God._god.huntLevel;
        huntRibbonCompleteText.text = LocalizationManager.Localize("[HUNT]") + " " + God._god.huntLevel;

        SoundManager._soundManager.PlayHuntInGameMusic();
    }
    
    public void StartRun() {
        touchStart.SetActive(false);
        huntRibbon.SetActive(false);
    }

    public void CompleteLevel() {
        StartCoroutine(CompletScreen());
    }

    IEnumerator CompletScreen() {
        // Touch input is turned off first, so no jump can reach the character during the victory
        // sequence.
        ToucInput._touchInput.enabled = false;
        screenLight.gameObject.SetActive(true);
        SoundManager._soundManager.PlayHuntVictoryMusic();
        yield return new WaitForSeconds(0.6f);
        // huntLevel is raised here, so NextScene later loads levelsData[huntLevel - 1], which is
        // the next hunt; past the last hunt it goes home.
        God._god.huntLevel++;
        challengeLevelScreen.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        llamaCanvas.SetActive(true);
    }

    /// <summary>
    /// Returns an enumerator without starting it. Character.Death starts it with StartCoroutine, so
    /// the coroutine runs on the character.
    /// </summary>
    public IEnumerator DeathRestart(Vector3 v) {
        touchCanvas.SetActive(false);
        // The blood effect is moved to the death position v before being shown. The die screen
        // appears 0.8 s later.
        blood.transform.position = v;
        blood.SetActive(true);

        yield return new WaitForSeconds(0.8f);

        dieScreen.SetActive(true);
    }

    public void DisableCenario() {
        cenario.SetActive(false);
    }

    public void LevelCompleted() {
        touchCanvas.SetActive(false);
    }

    /***********************************************************************************/
    //All Buttons methods
    public void NextScene() {
        // Index is huntLevel - 1, so huntLevel must be at least 1.
        if (God._god.huntLevel > God._god._wordsData[God._god.currentWorld].levelsData.Length) {
            HomeScreen();
            return;
        }
        string level = God._god._wordsData[God._god.currentWorld].levelsData[God._god.huntLevel - 1].levelName;
        SceneManager.LoadScene(level);           
    }

    /// <summary>
    /// Loads as NextScene does; before CompleteLevel has run that is the current hunt level again.
    /// </summary>
    public void Retry() {
        NextScene();
    }
       
    public void HomeScreen() {
        // The target scene and wait time are stored on God before the "Loading" scene is loaded.
        God._god.levelToBeLoaded = "Inicial";
        God._god.loadingWaitTime = 1.0f;

        SceneManager.LoadScene("Loading");
    }
}
