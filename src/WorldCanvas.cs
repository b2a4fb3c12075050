/*
 * World card on the selection screen. SetWorld uses God's world data and the player's trophy count
 * to show either a locked card with progress toward its cost or an unlocked card with completion
 * and llama counts. It unlocks the world in that data once enough trophies are held. Selection
 * toggles whether the card takes raycasts, and a tap opens the level screen only for the current,
 * zoomed, unlocked world.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldCanvas : MonoBehaviour {
    public int worldId;

    public GameObject unlockGroup;
    public GameObject statsGroup;
    public Text percentCompleted, llamasTxt;
    public Color[] trofyColors;

    public Image raycastImage;
    public Text templeName;
    public Text unlockCost;
    public Image frame;
    public Sprite[] frameSprites;
    public Image back;
    public Color gray;
    // Use this for initialization
    void Start () {
        SetWorld();
	}
    public virtual void SetWorld()
    {
        if (!God._god._wordsData[worldId].unlocked) {
            // Locked and short of trophies: progress shows as held/cost, so 12 held against a cost
            // of 20 reads "12/20".
            if (God._god._wordsData[worldId].unlockCost > InitialSceneManager._initialSceneManager.totalTrofys) {
                unlockCost.text = InitialSceneManager._initialSceneManager.totalTrofys + "/" + God._god._wordsData[worldId].unlockCost;
                unlockGroup.SetActive(true);
                statsGroup.SetActive(false);
                back.color = gray;
                frame.sprite = frameSprites[0];
            } else {
                // Enough trophies marks the world unlocked in the shared data, and the separate
                // check below then shows its stats during this same call.
                God._god._wordsData[worldId].unlocked = true;
            }
        } 
        if (God._god._wordsData[worldId].unlocked) {
            unlockGroup.SetActive(false);
            statsGroup.SetActive(true);
            back.color = Color.white;
            frame.sprite = frameSprites[1];
            float playedlevelsTotalTime = 0;
            float currentTrofys = 0;
            int playedLevels = 0;
            int totalLlamas = 0;
            for (int i = 0; i < God._god._wordsData[worldId].levelsData.Length; i++) {
                if (God._god._wordsData[worldId].levelsData[i].llama) {
                    totalLlamas++;
                }
                // A bestTime above zero marks a played level, which adds 4 minus its currentTrofy:
                // currentTrofy 1 adds 3, and 3 adds 1.
                if(God._god._wordsData[worldId].levelsData[i].bestTime > 0) {
                    playedLevels++;
                    playedlevelsTotalTime += God._god._wordsData[worldId].levelsData[i].bestTime;
                    currentTrofys += 4 - God._god._wordsData[worldId].levelsData[i].currentTrofy;
                }
            }
            float totalTrofys = God._god._wordsData[worldId].levelsData.Length * 3;
            // Measured against 3 per level: 10 levels give 30, and three played levels at
            // currentTrofy 2 give 6, so 6 / 30 * 100 = 20%. Any result of 99 or more shows as 100.
            int percentToCompleted = (int)(currentTrofys / totalTrofys * 100f);
            if(percentToCompleted >= 99) {
                percentToCompleted = 100;
                percentCompleted.color = trofyColors[1];
            } else {
                percentCompleted.color = Color.white;
            }
            percentCompleted.text = percentToCompleted + "%";
            llamasTxt.text = totalLlamas.ToString();
        }
    }
	
    public virtual void SelectThisWorld()
    {
        if (God._god.currentWorld == worldId)
        {
            // Acts only when this world is both the current one and the zoomed one, and only if it
            // is unlocked.
            if (worldId != SelectWorldScreen._selectWorldscreen.currentZoomed) {
                return;
            }
            if (God._god._wordsData[worldId].unlocked) {
                SelectLevelScreen._selectLevelScreen.SetScreen();
			}
		}
    }
	public virtual void SelectWorld()
	{
		raycastImage.raycastTarget = true;
	}
    public virtual void DeselectWorld()
    {
        raycastImage.raycastTarget = false;
    }
}
