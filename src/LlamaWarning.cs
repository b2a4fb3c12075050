/*
 * Shared popup for "not enough funds", remove-ads and rate-us messages, reached through a static
 * reference. Each message method activates the popup, records which screen raised it, sets the
 * localized text and sometimes the buttons. Choosing "yes" can open the store, first closing the
 * llama customizer if that screen raised the popup. On scene start, the popup opens the store
 * directly when God.openStore was set elsewhere, or else hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LlamaWarning : MonoBehaviour
{
    public static LlamaWarning _llamaWarning;
    Animator _anim;
    public GameObject yesBt;
    public GameObject noBt;
    public GameObject okBt;
    public GameObject storeGroup;
    public GameObject cusomizeLlama;
    public Text questionText;
    /// <summary>
    /// Records which screen raised the popup; only "Llama" changes behaviour, in YesStore.
    /// </summary>
    public string currentScreen = "";


    // Use this for initialization
    void Start()
    {
        _llamaWarning = this;
        // The animator must be assigned before YesStore, which plays an animation on it.
        _anim = GetComponent<Animator>();
        if (God._god.openStore)
        {
            YesStore();
            // The flag is cleared so the store opens only once per request. currentScreen is still
            // empty here, so the customizer is left alone.
            God._god.openStore = false;
        }
        else
            gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Update only runs while the popup is active, so Escape cancels only a visible popup.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Cancel();
        }
    }

    public void RemoveAdsMessage()
    {
        SetActiveTrue();
        currentScreen = "Llama";
        questionText.text = LocalizationManager.Localize("[REMOVE_ADS_LLAMA]");
        yesBt.SetActive(false);
        noBt.SetActive(false);
        okBt.SetActive(true);
    }
    
    public void RateUs()
    {
        SetActiveTrue();
        currentScreen = "Llama";
        questionText.text = LocalizationManager.Localize("[RATE]");
        yesBt.SetActive(true);
        noBt.SetActive(true);
        okBt.SetActive(false);
    }

    public void NoCoinsLlama()
    {
        SetActiveTrue();
        currentScreen = "Llama";
        // The buttons are left as the previous message set them.
        questionText.text = LocalizationManager.Localize("[NO_FOUNDS_LLAMA]");
    }

    public void YesStore()
    {
        if (currentScreen == "Llama")
        {
            // Closes the llama customizer when it raised the popup, so it does not stay open
            // behind the store.
            cusomizeLlama.SetActive(false);
        }
        SoundManager._soundManager.ButtonConfirm();
        storeGroup.GetComponent<Settings>().OpenScreen();
        _anim.Play("LlamaWarningExit");
    }

    public void YesRate()
    {
        SoundManager._soundManager.ButtonConfirm();
        _anim.Play("LlamaWarningExit");
        // Stores a marker under the "RateUs" key before the store page is opened with
        // Application.OpenURL.
        PlayerPrefs.SetString("RateUs", "RateUs");
        Application.OpenURL("market://details?id=com.example.adventurellama");
    }

    public void NoCoinsTemple()
    {
        currentScreen = "Temple";
        SetActiveTrue();
        // Like NoCoinsLlama, the button layout from the previous message is kept.
        questionText.text = LocalizationManager.Localize("[NO_FOUNDS_TEMPLE]");
    }

    public void NoMedal()
    {
        currentScreen = "Medal";
        SetActiveTrue();
        questionText.text = LocalizationManager.Localize("[NO_FOUNDS_MEDAL]");
    }

    public void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }

    public void SetActiveTrue()
    {
        gameObject.SetActive(true);
        SoundManager._soundManager.ButtonBack();
        // Every message opens through this enter animation, and Cancel and YesStore leave through
        // the matching exit animation.
        _anim.Play("LlamaWarningEnter");
    }

    public void Cancel()
    {
        SoundManager._soundManager.ButtonBack();
        _anim.Play("LlamaWarningExit");
    }
}
