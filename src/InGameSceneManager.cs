using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a temple level: the start, the totem parts in order, the level's clock, death and the
/// finish screens, and the buttons that leave the level.
/// </summary>
public class InGameSceneManager : MonoBehaviour {

    public static InGameSceneManager _inGameSceneManager;
    /// <summary>
    /// Time attack lasts through retries and reloads; home and the next level end it.
    /// </summary>
    public static bool timeAtack;

    public GameObject touchCanvas;
    public GameObject touchStart;
    public GameObject cenario;
    public GameObject blood;
    public GameObject levelCompleteCanvas;
    public GameObject finishTimeAtackCanvas;
    public GameObject[] objectiveOrder;
    public float finishTime;
    float startTime;

    void Awake() {
        _inGameSceneManager = this;
        // Deaths count per level: they are cleared when a different level starts, after Loading
        // has sent the last level's stats.
        if (God._god.lastScene != LevelName()) {
            God._god.deaths = 0;
        }
    }

    void Start() {
        SoundManager._soundManager.PlayInGameMusic();
        God._god.lastScene = LevelName();
        God._god.timesPlayed++;
    }

    /// <summary>
    /// Cleared so scripts that null-check _inGameSceneManager see that other scenes have none.
    /// </summary>
    void OnDestroy() {
        if (_inGameSceneManager == this) {
            _inGameSceneManager = null;
        }
    }

    string LevelName() {
        return God._god._wordsData[God._god.currentWorld].levelsData[God._god.currentLevel].levelName;
    }

    public void StartRun() {
        touchStart.SetActive(false);
        startTime = Time.time;
    }

    public void GetTotemPart(int id, Vector3 v) {
        if (id + 1 < objectiveOrder.Length) {
            objectiveOrder[id + 1].GetComponent<Objective>().ActiveThis();
        } else {
            Character._character.LevelComleted(v);
        }
    }

    public void LevelCompleted() {
        finishTime = Time.time - startTime;
        touchCanvas.SetActive(false);
        God.LevelsData[] levels = God._god._wordsData[God._god.currentWorld].levelsData;
        if (God._god.currentLevel + 1 < levels.Length) {
            levels[God._god.currentLevel + 1].unlocked = true;
        }
    }

    public void ShowFinishCanvas() {
        if (timeAtack) {
            finishTimeAtackCanvas.SetActive(true);
        } else {
            levelCompleteCanvas.SetActive(true);
        }
        SoundManager._soundManager.PlayVictoryMusic();
    }

    /// <summary>
    /// Started by Character.Death after it stored God.lastDeath; the pause lets the blood show.
    /// </summary>
    public IEnumerator DeathRestart() {
        God._god.deaths++;
        touchCanvas.SetActive(false);
        blood.transform.position = God._god.lastDeath;
        blood.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        SceneManager.LoadScene(LevelName());
    }

    public void DisableCenario() {
        cenario.SetActive(false);
    }

    public void CloseTimeAtackCanvas(bool b) {
        finishTimeAtackCanvas.SetActive(b);
    }

    /***********************************************************************************/
    //All Buttons methods
    public void ChangeTimeAtackMode() {
        timeAtack = true;
        Retry();
    }

    public void Retry() {
        // Through Loading only when an interstitial is due, as EndlessSceneManager.Retry.
        if (God._god.removeAds == 0 && God._god.adsTimer < Time.time) {
            LoadThroughLoading(LevelName());
        } else {
            SceneManager.LoadScene(LevelName());
        }
    }

    public void NextScene() {
        timeAtack = false;
        if (God._god.currentLevel + 1 >= God._god._wordsData[God._god.currentWorld].levelsData.Length) {
            HomeScreen();
            return;
        }
        God._god.currentLevel++;
        LoadThroughLoading(LevelName());
    }

    public void HomeScreen() {
        timeAtack = false;
        LoadThroughLoading("Inicial");
    }

    void LoadThroughLoading(string scene) {
        God._god.levelToBeLoaded = scene;
        God._god.loadingWaitTime = 1;
        SceneManager.LoadScene("Loading");
    }
}
