/*
 * Runs the llama box screen. Enabling it picks a random locked llama skin and shows its price,
 * which rises by 50 with each box opened. Buying deducts coins, plays the opening animation and,
 * after 1.8 seconds, reveals and unlocks the picked skin. Opening and closing tell
 * InGameSceneManager, when it exists, to hide or restore its time-attack canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LlamaBox : MonoBehaviour
{
    public GameObject buyButton;
    public GameObject llama;
    public GameObject backButton;

    public Text llamaNameText;
    public GameObject particlesUnlock;
    /// <summary>
    /// Picked in SetScreen and used only by UnlockNewLlama, so SetScreen must run before a
    /// purchase.
    /// </summary>
    private int unlockedLllamaId;

    public Text totalCoinsText;
    public Text llamaCostText;
    public Text hardCurrencyText;

    private void OnEnable()
    {
        OpenScreen();
        SetScreen();
        SetCoins();
    }


    private void OnDisable()
    {
        CloseScreen();
    }

    public void SetCoins()
    {
        totalCoinsText.text = God._god.totalCoins.ToString();
        hardCurrencyText.text = God._god.totalDiamonds.ToString();
    }

    public void SetScreen()
    {
        
        bool hasLockedLlama = false;
        List<int> llamasToUnlock = new List<int>();
        // Starts at 1, so skin index 0 is never a candidate.
        for (int i = 1; i < God._god._llamaCollorsData.Length; i++)
        {
            if (!God._god._llamaCollorsData[i].unlocked)
            {
                hasLockedLlama = true;
                llamasToUnlock.Add(i);
            }
        }
        if (hasLockedLlama)
        {
            totalCoinsText.text = God._god.totalCoins.ToString();
            // Price is 500 plus 50 per box already opened; for example, after 3 boxes it is 650.
            llamaCostText.text = (500 + 50 * God._god.llamaBoxOpened).ToString();
            // Random.Range with ints excludes the upper bound, so any listed index can be drawn.
            unlockedLllamaId = llamasToUnlock[Random.Range(0, llamasToUnlock.Count)];
            buyButton.SetActive(true);
        }
        else
        {
            buyButton.SetActive(false);
        }
        // Hides everything from a previous reveal and rewinds the animator, so reopening starts
        // from the closed box.
        llamaNameText.gameObject.SetActive(false);
        particlesUnlock.SetActive(false);
        llama.SetActive(false);
        GetComponent<Animator>().Play("LlamaBoxInitialState", 0, 0);

    }

    public void Back()
    {
        SoundManager._soundManager.ButtonBack();
        gameObject.SetActive(false);
    }

    public void BuyLlama()
    {
        // Must use the same formula as SetScreen and UnlockNewLlama. With too few coins the click
        // does nothing and gives no feedback.
        if (God._god.totalCoins < 500 + 50 * God._god.llamaBoxOpened)
        {
            return;
        }
        SoundManager._soundManager.ButtonConfirm();
        // Back and buy are hidden during the reveal so the screen cannot be left, and the box
        // cannot be bought twice, mid-sequence.
        backButton.SetActive(false);
        buyButton.SetActive(false);
        StartCoroutine(UnlockNewLlama());
        
    }

    IEnumerator UnlockNewLlama()
    {

        // The cost is deducted before the counter is incremented, so the player pays the price
        // that was displayed.
        God._god.totalCoins -= (500 + 50 * God._god.llamaBoxOpened);
        God._god.llamaBoxOpened++;
        GetComponent<Animator>().Play("OpenLhamaBox", 0, 0);
        SetCoins();
        SoundManager._soundManager.PlayOpenChest();
        yield return new WaitForSeconds(1.8f);
        SoundManager._soundManager.PlayUnlockLevel();
        llama.GetComponent<LlamaReward>().SetLlamaSkin(unlockedLllamaId);
        // The unlock flag is set only after the delay, once the skin has been applied to the shown
        // llama.
        God._god._llamaCollorsData[unlockedLllamaId].unlocked = true;
        llama.SetActive(true);
        llamaNameText.gameObject.SetActive(true);
        // Llama names are stored as bare keys and wrapped in brackets to form a localization tag.
        llamaNameText.text = LocalizationManager.Localize("[" + God._god._llamaCollorsData[unlockedLllamaId].name + "]");
        particlesUnlock.SetActive(true);
        backButton.SetActive(true);
    }

    public void CloseScreen()
    {
        // The null check lets the box work in scenes that have no InGameSceneManager.
        if (InGameSceneManager._inGameSceneManager != null)
        {
            InGameSceneManager._inGameSceneManager.CloseTimeAtackCanvas(true);
        }
        SoundManager._soundManager.ButtonBack();
    }

    public void OpenScreen()
    {
        if (InGameSceneManager._inGameSceneManager != null)
        {
            InGameSceneManager._inGameSceneManager.CloseTimeAtackCanvas(false);
        }
        SoundManager._soundManager.PlayDefaultButton();
    }



}
