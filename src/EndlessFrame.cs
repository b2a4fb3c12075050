/*
 * Sets up the endless mode entry on the menu: below 15 trophies it shows a lock, the trophy
 * progress and the first background; otherwise it shows the localized best score, the play button
 * and the second background.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndlessFrame : MonoBehaviour
{
    public Text highscore;
    public GameObject play;
    public GameObject trofyGroup;
    public Text trofyCount;
    public GameObject lockImage;
    public Sprite[] backgroundSprite;
    public Image _back;
    void Start()
    {
        int totalTrofys = InitialSceneManager._initialSceneManager.totalTrofys;
        if (totalTrofys < 15)
        {
            lockImage.SetActive(true);
            trofyGroup.SetActive(true);
            // For example, 12 trophies shows "12/15".
            trofyCount.text = totalTrofys + "/15";
            _back.sprite = backgroundSprite[0];
        }
        else
        {
            highscore.gameObject.SetActive(true);
            play.SetActive(true);
            highscore.text = LocalizationManager.Localize("[BEST_SCORE]") + "\n" + God._god.bestScoreEndless;
            _back.sprite = backgroundSprite[1];
        }
    }

    public void StartEndless()
    {
        // Stores the target level on God before switching to the Loading scene.
        God._god.levelToBeLoaded = "Endless";
        SceneManager.LoadScene("Loading");
    }
}
