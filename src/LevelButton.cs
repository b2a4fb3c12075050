/*
 * Sets up one level's menu button from God's save data for the current world: its localized name,
 * its lock chain or relic icon, whether it can be pressed, and three trophy colors. Pressing it
 * plays the confirm sound and passes id to InitialSceneManager.SelectLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{
    public int id;

    /// <summary>
    /// Index 0 is the color for an unlit slot, and indexes 1 to 3 color slots 1 to 3, so this needs
    /// four entries.
    /// </summary>
    public Color[] _trofyColors;

    public Text woldName;

    Button _button;

    public Image[] trofy;
    public GameObject relic;
    public GameObject chain;
    public Image back;

	void Awake()
    {
        _button = GetComponent<Button>();
	}

    // Do the visual staff....
    public void SetButtons()
    {
        gameObject.SetActive(true);

        // The key uses a zero-based world and a one-based level; for example, world 0 with id 2
        // gives "[W0_L3]".
        woldName.text = LocalizationManager.Localize("[W" + God._god.currentWorld + "_L" + (id + 1) + "]");

        if (God._god._wordsData[God._god.currentWorld].levelsData[id].unlocked)
        {
            // An unlocked level shows the relic only when its llama flag is set.
            if (God._god._wordsData[God._god.currentWorld].levelsData[id].llama)
            {
                relic.SetActive(true);
                chain.SetActive(false);
            }
            else
            {
                relic.SetActive(false);
                chain.SetActive(false);
            }
            _button.interactable = true;
        }
        else
        {
            relic.SetActive(false);
            chain.SetActive(true);
            _button.interactable = false;
        }

        if (God._god._wordsData[God._god.currentWorld].levelsData[id].currentTrofy != 4)
        {
            // A slot lights when currentTrofy is at most its number. For example, 2 lights slots 3
            // and 2 and leaves slot 1 unlit, while 1 lights all three.
            for (int i = 3; i > 0; i--)
            {
                if (God._god._wordsData[God._god.currentWorld].levelsData[id].currentTrofy <= i)
                {
                    trofy[i - 1].color = _trofyColors[i];
                }
                else
                {
                    trofy[i - 1].color = _trofyColors[0];
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                // A value of 4 leaves all three slots unlit.
                trofy[i].color = _trofyColors[0];
            }
        }
    }

    public void PlayThisLevel()
    {
        SoundManager._soundManager.ButtonConfirm();
        // Depends on the menu's static instance having been set.
        InitialSceneManager._initialSceneManager.SelectLevel(id);
    }
}
