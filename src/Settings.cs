/*
 * Drives the settings panel: the sound toggle, language choice, restoring purchases and crediting
 * diamond packs. While enabled, it listens for Purchaser's success and failure events. Closing and
 * opening swap this panel with the world canvas and the main group.
 */
using System.Collections;
using UnityEngine;

public class Settings : MonoBehaviour {
    public GameObject buttonOn;
    public GameObject buttonOff;
    public GameObject backBt;
    public GameObject buttonRestore;
    public GameObject worldCanvas;
    public GameObject mainGroup;
    public GameObject buyBlock;
    void OnEnable () {
        SoundManager._soundManager.ButtonOk ();
        Purchaser._purchaser.inAppDelegate += PurchaseSuccessful;
        Purchaser._purchaser.failInApp += PurchaseFailed;
        // The on and off buttons mirror the saved sound flag each time the panel opens.
        if (God._god.soundEnable) {
            buttonOn.SetActive (true);
            buttonOff.SetActive (false);
        } else {
            buttonOn.SetActive (false);
            buttonOff.SetActive (true);
        }
    }
    void Update () {
        if (Input.GetKeyDown (KeyCode.Escape) == true) {
            CloseScreen ();
        }
    }
    public void RestorePuchase () {
        buyBlock.SetActive (true);
        Purchaser._purchaser.RestorePurchases ();
        // The input block lifts after 5 seconds whatever the restore result; a purchase result
        // arriving sooner lifts it then.
        StartCoroutine (DisableBuyBlock ());
    }


    IEnumerator DisableBuyBlock () {
        yield return new WaitForSeconds (5);
        buyBlock.SetActive (false);
    }

    public void SoundSwitch () {
            if (God._god.soundEnable) {
            // Muting sets the global AudioListener volume; turning sound back on restores it to
            // 0.7.
            AudioListener.volume = 0;
            God._god.soundEnable = false;
            buttonOn.SetActive (false);
            buttonOff.SetActive (true);
        } else {
            SoundManager._soundManager.ButtonOk ();
            AudioListener.volume = 0.7f;
            God._god.soundEnable = true;
            buttonOn.SetActive (true);
            buttonOff.SetActive (false);
        }
    }

    void OnDisable () {
        SoundManager._soundManager.ButtonBack ();
        Purchaser._purchaser.inAppDelegate -= PurchaseSuccessful;
        Purchaser._purchaser.failInApp -= PurchaseFailed;
    }

    public void PurchaseSuccessful (int productIndex) {
        buyBlock.SetActive (false);
        // Products 0, 1 and 2 add 5, 12 and 35 diamonds. Any other index adds none but still sets
        // removeAds and saves.
        switch (productIndex) {
            case 0:
                God._god.totalDiamonds += 5;
                break;
            case 1:
                God._god.totalDiamonds += 12;
                break;
            case 2:
                God._god.totalDiamonds += 35;
                break;
            default:
                break;
        }
        // Refreshes the shown coin count after the diamond change.
        InitialSceneManager._initialSceneManager.SetCoins ();
        God._god.removeAds = 1;
        God._god.SaveGame ();
    }

    public void PurchaseFailed () {
        buyBlock.SetActive (false);
    }

    public void QuametraGamesProfile () {
        Application.OpenURL ("market://details?id=com.example.mombocombo3D");
    }

    public void SetLanguage (int i) {
        SoundManager._soundManager.ButtonOk ();
        // Passes the language index on to God._god.ChangeLanguage.
        God._god.ChangeLanguage (i);
    }

    public void CloseScreen () {
        worldCanvas.SetActive (true);
        mainGroup.SetActive (true);
        gameObject.SetActive (false);
    }

    public void OpenScreen () {
        this.gameObject.SetActive (true);
        mainGroup.SetActive (false);
        worldCanvas.SetActive (false);
    }
}
