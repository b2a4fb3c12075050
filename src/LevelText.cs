/*
 * Shows the localized world/level title. The big title appears only on the first attempt, while
 * the side label is always set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelText : MonoBehaviour {

    public Text levelTxt;
    public Text sideLevelText;

    // Use this for initialization
    void Start () {
        // The tag uses the one-based level number, for example world 2, level index 0 gives
        // "[W2_L1]".
        string _text = LocalizationManager.Localize("[W" + God._god.currentWorld + "_L" + (God._god.currentLevel + 1) + "]");
        if (God._god.deaths == 0)
        levelTxt.text = _text;
        else
        {
            // After any death the big title's object is hidden at once instead of being shown.
            gameObject.SetActive(false);
        }
        sideLevelText.text = _text;
    }

    void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }
}
