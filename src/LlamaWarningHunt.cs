/*
 * Popup used in the challenge scene, reached through a static reference. While shown it hides the
 * llama and chest objects, and SetActiveFalse restores them. Its store option sets God.openStore
 * and goes home, where LlamaWarning sees the flag and opens the store.
 */
using UnityEngine;
using UnityEngine.UI;

public class LlamaWarningHunt : MonoBehaviour
{
    public static LlamaWarningHunt _llamaWarning;
    Animator _anim;
    public GameObject yesBt;
    public GameObject noBt;
    public Text questionText;
    public GameObject okBt;
    public GameObject llama;
    public GameObject bau;
    public string currentScreen = "";


    // Use this for initialization
    void Awake()
    {
        _llamaWarning = this;
        _anim = GetComponent<Animator>();
        // Awake registers the instance and grabs the animator before hiding, so callers can find
        // and show the popup while it is inactive.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Cancel();
        }
    }

    /// <summary>
    /// Changes only the buttons and text and does not activate the popup, so it must already be
    /// visible to be seen.
    /// </summary>
    public void NoVideo()
    {
        okBt.SetActive(true);
        noBt.SetActive(false);
        yesBt.SetActive(false);
        questionText.text = LocalizationManager.Localize("[NO_VIDEO]");
    }

    public void YesStore()
    {
        SoundManager._soundManager.ButtonConfirm();
        // The flag outlives the scene change and is consumed by LlamaWarning.Start in the home
        // scene.
        God._god.openStore = true;
        ChalengeLevelManager._chalengeLevelManager.HomeScreen();
    }

    public void NoMedal()
    {
        currentScreen = "Medal";
        okBt.SetActive(false);
        noBt.SetActive(true);
        yesBt.SetActive(true);
        SetActiveTrue();
        questionText.text = LocalizationManager.Localize("[NO_FOUNDS_MEDAL]");
    }

    public void SetActiveFalse()
    {
        // Brings back the chest and llama that SetActiveTrue hid.
        bau.SetActive(true);
        llama.SetActive(true);
        gameObject.SetActive(false);
    }

    public void SetActiveTrue()
    {
        gameObject.SetActive(true);
        bau.SetActive(false);
        llama.SetActive(false);
        SoundManager._soundManager.ButtonBack();
        _anim.Play("LlamaWarningEnter");
    }

    public void Cancel()
    {
        SoundManager._soundManager.ButtonBack();
        _anim.Play("LlamaWarningExit");
    }
}
