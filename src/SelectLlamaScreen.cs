/*
 * Runs the shop carousel for llama skins and balloons. One of two groups, chosen by balloonScreen,
 * slides so that the item at the target index sits in view, and swipes or the arrow buttons change
 * that index. Each change goes through ChangeSelectedLlama or ChangeSelectedBalloon, which read
 * unlock and equip state from God._god to set the name, the animations, the arrows and which of
 * the select, buy or selected controls is shown. Buying sends a mapped product index to Purchaser,
 * whose success and failure events are subscribed in OnEnable and dropped in OnDisable. Both tabs
 * share the arrow buttons, the action buttons, the name text and the counter text.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectLlamaScreen : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public RectTransform llamaGroup;
    /// <summary>
    /// Position the active group slides toward. Update rebuilds it every frame from the target
    /// index, and the two SetPosition methods also write it.
    /// </summary>
    Vector3 target;
    /// <summary>
    /// Index of the llama last refreshed by ChangeSelectedLlama. The next refresh resets that
    /// llama's animation and rotation, and leaving the balloon tab restores targetLlama from it.
    /// </summary>
    int lastTarget;
    public Text llamaName;
    bool mouseDown;
    /// <summary>
    /// Pointer data saved on press. Update reads its x position every frame while mouseDown is
    /// true.
    /// </summary>
    PointerEventData _eventData;
    /// <summary>
    /// Screen x where the last swipe step was counted. It moves to the pointer on every step, so
    /// one long drag can step through several items.
    /// </summary>
    float lastTouchPos;
    int targetLlama;
    public GameObject[] llamas;
    public RectTransform balloonGroup;
    public bool balloonScreen;
    public GameObject[] balloons;
    public int targetBalloon;
    public int lastTargetBalloon;
    /// <summary>
    /// False until the balloon tab is first opened after the screen is enabled. OnDisable clears
    /// it, so each visit starts that tab at the equipped balloon.
    /// </summary>
    bool openedBalloonScreen;
    public Image balloonScreenButton;
    public Image llamaScreenButton;
    public GameObject levelGroup;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject selectButton;
    public GameObject buyButton;
    public GameObject buyFx;
    public GameObject selectedtext;
    public GameObject llama;
    public GameObject mainScreen;
    public GameObject[] balloonScreenIcon;
    public GameObject[] llamaScreenIcon;
    public GameObject buttonRestore;
    public Text buyButtonText;
     public GameObject buyBlock;
    /// <summary>
    /// Counter label shared by both tabs; the two Calaculate methods overwrite it.
    /// </summary>
    public Text unlockedLLamas;
    public Color cameraColor;
    public GameObject removeAdsText;

    void Awake () {
        // The remove-ads hint is hidden once removeAds has been set to 1.
        if (God._god.removeAds == 1) {
            removeAdsText.SetActive (false);
        }
    }

    void Start () {
        Debug.Log (Purchaser._purchaser._llamaPrice);
        // The buy button shows the price string that Purchaser holds.
        buyButtonText.text = Purchaser._purchaser._llamaPrice;
        ChangeSelectedLlama ();
    }

    void Update () {
        // Escape closes the screen. CloseScreen deactivates this object, which runs OnDisable.
        if (Input.GetKeyDown (KeyCode.Escape) == true) {
            CloseScreen ();
        }
        if (!balloonScreen) {

            // Items are spaced 1.865 units apart, so index 3 puts the group at x = -5.595 and the
            // item in view.
            target = new Vector3 (-1.865f * targetLlama, llamaGroup.position.y, llamaGroup.position.z);
            // Eases toward the target at 16 units per second instead of jumping.
            llamaGroup.position = Vector3.MoveTowards (llamaGroup.position, target, Time.deltaTime * 16f);
            // Only the focused item spins, at 45 degrees per second. ChangeSelectedLlama resets
            // its rotation to 45 degrees when focus moves on.
            llamas[targetLlama].transform.Rotate (0, 45 * Time.deltaTime, 0);
            if (_eventData != null && mouseDown) {
                // A drag past 120 pixels counts one step. For example, press at x 500 and drag
                // right to 630: the index drops by one and lastTouchPos becomes 630. Dragging left
                // steps the index up.
                if (lastTouchPos < _eventData.position.x - 120f) {
                    lastTouchPos = _eventData.position.x;
                    if (targetLlama > 0) {
                        targetLlama--;
                    }
                } else if (lastTouchPos > _eventData.position.x + 120f) {
                    lastTouchPos = _eventData.position.x;
                    if (targetLlama < llamas.Length - 1) {
                        targetLlama++;
                    }
                }
                // Refresh the UI only when a swipe actually changed the index.
                if (targetLlama != lastTarget) {
                    ChangeSelectedLlama ();
                }

            }

        } else {

            // Same swipe and slide logic for the balloon group, driven by targetBalloon and
            // lastTargetBalloon.
            target = new Vector3 (-1.865f * targetBalloon, balloonGroup.position.y, balloonGroup.position.z);
            balloonGroup.position = Vector3.MoveTowards (balloonGroup.position, target, Time.deltaTime * 16f);
            balloons[targetBalloon].transform.Rotate (0, 45 * Time.deltaTime, 0);

            if (_eventData != null && mouseDown) {
                if (lastTouchPos < _eventData.position.x - 120f) {
                    lastTouchPos = _eventData.position.x;
                    if (targetBalloon > 0) {
                        targetBalloon--;
                    }
                } else if (lastTouchPos > _eventData.position.x + 120f) {
                    lastTouchPos = _eventData.position.x;
                    if (targetBalloon < balloons.Length - 1) {
                        targetBalloon++;
                    }
                }

                if (targetBalloon != lastTargetBalloon) {
                    ChangeSelectedBalloon ();
                }
            }
        }

    }

    void OnEnable () {
        // Each visit starts on the llama tab. SetInstantPosition then snaps to the equipped llama
        // rather than animating.
        ChangeLlamaScreen ();
        SetInstantPosition ();
        SoundManager._soundManager.ButtonOk ();
        // These subscriptions are paired with the removals in OnDisable, so purchase results reach
        // this screen only while it is active.
        Purchaser._purchaser.inAppDelegate += PurchaseSuccessful;
        Purchaser._purchaser.failInApp += PurchaseFailed;
        buttonRestore.SetActive (false);
    }

    public void SelectBalloon (int id) {

    }

    void OnDisable () {
        openedBalloonScreen = false;
        buyFx.SetActive (false);
        // On leaving, the separate llama object is shown again and its skin is reapplied, so a
        // newly selected or bought skin appears.
        llama.SetActive (true);
        llama.GetComponent<LlamaCanvas> ().SetLlamaSkin ();
        SoundManager._soundManager.ButtonBack ();
        Purchaser._purchaser.inAppDelegate -= PurchaseSuccessful;
        Purchaser._purchaser.failInApp -= PurchaseFailed;
    }
    /// <summary>
    /// Right-arrow handler. It only changes the index and refreshes the UI; Update performs the
    /// slide toward the new position.
    /// </summary>
    public void AddButton () {
        if (!balloonScreen) {
            if (targetLlama < llamas.Length) {
                targetLlama++;
            }
            ChangeSelectedLlama ();

        } else {
            if (targetBalloon < balloons.Length) {
                targetBalloon++;
            }
            ChangeSelectedBalloon ();
        }
    }

    /// <summary>
    /// Left-arrow handler. The index stops at 0; the refresh, including its button sound, runs
    /// either way.
    /// </summary>
    public void SubtractButton () {
        if (!balloonScreen) {
            if (targetLlama > 0) {
                targetLlama--;
            }
            ChangeSelectedLlama ();
        } else {
            if (targetBalloon > 0) {
                targetBalloon--;
            }
            ChangeSelectedBalloon ();
        }

    }

    /// <summary>
    /// Refreshes the balloon tab for targetBalloon: the localized name, the animations, the arrows
    /// and the action controls.
    /// </summary>
    public void ChangeSelectedBalloon () {
        llamaName.text = LocalizationManager.Localize (God._god._balloons[targetBalloon].name);
        // The previously focused balloon goes back to its stopped pose and a 45 degree rotation
        // before lastTargetBalloon moves on.
        balloons[lastTargetBalloon].GetComponent<Animator> ().Play ("BalloonCanvasStoped");
        balloons[lastTargetBalloon].transform.localRotation = Quaternion.Euler (0, 45, 0);
        lastTargetBalloon = targetBalloon;
        // Only unlocked balloons play their animation; locked ones stay stopped.
        if (God._god._balloons[targetBalloon].unlocked) {
            balloons[targetBalloon].GetComponent<Animator> ().Play ("BalloonCanvas", 0, 0f);
        }

        // The arrow pointing past either end of the list is hidden.
        if (targetBalloon == balloons.Length - 1) {
            rightButton.SetActive (false);
            leftButton.SetActive (true);
        } else if (targetBalloon == 0) {
            rightButton.SetActive (true);
            leftButton.SetActive (false);
        } else {
            rightButton.SetActive (true);
            leftButton.SetActive (true);
        }

        if (God._god._balloons[targetBalloon].unlocked) {
            selectButton.SetActive (true);
            buyButton.SetActive (false);
            selectedtext.SetActive (false);
        } else {
            selectButton.SetActive (false);
            buyButton.SetActive (true);
            selectedtext.SetActive (false);
        }

        // The equipped balloon overrides the checks above: only the selected label shows.
        if (God._god.equipedBalloon == targetBalloon) {
            selectButton.SetActive (false);
            buyButton.SetActive (false);
            selectedtext.SetActive (true);
        }
        SoundManager._soundManager.PlayDefaultButton ();
    }
    public void ChangeSelectedLlama () {

        // The data name is wrapped in brackets to form the localization key; a name of RED would
        // look up [RED].
        llamaName.text = LocalizationManager.Localize ("[" + God._god._llamaCollorsData[targetLlama].name + "]");
        // Resets the previous llama before lastTarget is overwritten below.
        llamas[lastTarget].GetComponent<Animator> ().Play ("Statue");
        llamas[lastTarget].transform.localRotation = Quaternion.Euler (0, 45, 0);
        if (God._god._llamaCollorsData[targetLlama].unlocked) {
            llamas[targetLlama].GetComponent<Animator> ().Play ("LlamaCanvas_2", 0, 0f);
        } else {
            llamas[targetLlama].GetComponent<Animator> ().Play ("Locked", 0, 0f);
        }

        lastTarget = targetLlama;

        if (targetLlama == llamas.Length - 1) {
            rightButton.SetActive (false);
            leftButton.SetActive (true);
        } else if (targetLlama == 0) {
            leftButton.SetActive (false);
            rightButton.SetActive (true);
        } else {
            rightButton.SetActive (true);
            leftButton.SetActive (true);
        }

        if (God._god._llamaCollorsData[targetLlama].unlocked) {
            selectButton.SetActive (true);
            buyButton.SetActive (false);
            selectedtext.SetActive (false);
        } else {
            selectButton.SetActive (false);
            buyButton.SetActive (true);
            selectedtext.SetActive (false);
        }

        // As with balloons, the equipped llama shows only the selected label.
        if (God._god.currentLlama == targetLlama) {
            selectButton.SetActive (false);
            buyButton.SetActive (false);
            selectedtext.SetActive (true);
        }
        SoundManager._soundManager.PlayDefaultButton ();
    }

    public void BuyChar () {
        int productIndex = 0;
        buyBlock.SetActive (true);
        if (!balloonScreen) {
            // Llama 1 maps to product 0, llama 2 to product 1, and so on.
            productIndex = targetLlama - 1;
        } else {
            // Balloon product indices follow the llama ones. With 10 llamas, balloon 3 maps to 10
            // + 3 - 2 = 11. PurchaseSuccessful reverses both mappings.
            productIndex = God._god._llamaCollorsData.Length + targetBalloon - 2;
        }
        Purchaser._purchaser.BuyNonConsumable (productIndex);
    }

    void BuyCharFx () {
        // Turning the effect off and then on restarts it, even if it is still playing.
        buyFx.SetActive (false);
        buyFx.SetActive (true);
        SoundManager._soundManager.PlayNewLlama ();
    }

    public void SelectChar () {
        if (!balloonScreen) {
            // Equips the item in view and then refreshes, which turns its controls into the
            // selected label.
            God._god.currentLlama = targetLlama;
            ChangeSelectedLlama ();
            SoundManager._soundManager.ButtonConfirm ();

        } else {
            God._god.equipedBalloon = targetBalloon;
            ChangeSelectedBalloon ();
            SoundManager._soundManager.ButtonConfirm ();
        }
    }

    /// <summary>
    /// Snaps to the equipped item (God._god.currentLlama or equipedBalloon), not to the target
    /// index.
    /// </summary>
    public void SetInstantPosition () {
        if (!balloonScreen) {

            target = new Vector3 (-1.865f * God._god.currentLlama, llamaGroup.position.y, llamaGroup.position.z);
            llamaGroup.position = target;

        } else {

            target = new Vector3 (-1.865f * God._god.equipedBalloon, balloonGroup.position.y, balloonGroup.position.z);
            balloonGroup.position = target;
        }
    }

    /// <summary>
    /// Snaps to the current target index without the eased slide.
    /// </summary>
    public void SetSelectedPosition () {
        if (!balloonScreen) {

            target = new Vector3 (-1.865f * targetLlama, llamaGroup.position.y, llamaGroup.position.z);
            llamaGroup.position = target;

        } else {

            target = new Vector3 (-1.865f * targetBalloon, balloonGroup.position.y, balloonGroup.position.z);
            balloonGroup.position = target;
        }
    }

    /// <summary>
    /// Toggles between the tabs. The arrows are hidden first, and the ChangeSelected call below
    /// shows the ones that fit the index.
    /// </summary>
    public void ChangeBalloonScreen () {
        if (!balloonScreen) {
            balloonScreen = true;
            llamaGroup.gameObject.SetActive (false);
            balloonGroup.gameObject.SetActive (true);

            leftButton.SetActive (false);
            rightButton.SetActive (false);

            balloonScreenIcon[0].SetActive (false);
            balloonScreenIcon[1].SetActive (true);
            llamaScreenIcon[0].SetActive (true);
            llamaScreenIcon[1].SetActive (false);

            // The first open in a visit focuses the equipped balloon. Later opens return to the
            // last balloon viewed.
            if (!openedBalloonScreen) {
                openedBalloonScreen = true;
                targetBalloon = God._god.equipedBalloon;
                SetInstantPosition ();
            } else {
                SetSelectedPosition ();
            }
            CalaculateUnlockedBalloons ();
            ChangeSelectedBalloon ();

        } else {
            balloonScreen = false;
            balloonGroup.gameObject.SetActive (false);
            llamaGroup.gameObject.SetActive (true);

            leftButton.SetActive (false);
            rightButton.SetActive (false);

            balloonScreenIcon[0].SetActive (true);
            balloonScreenIcon[1].SetActive (false);

            llamaScreenIcon[0].SetActive (false);
            llamaScreenIcon[1].SetActive (true);

            // Restores the llama that was focused before the balloon tab was opened.
            targetLlama = lastTarget;
            CalaculateUnlockedLlamas ();
            ChangeSelectedLlama ();
            SetSelectedPosition ();
        }
    }

    public void ChangeLlamaScreen () {
        // Acts only when the balloon tab is showing, so calling it on the llama tab does nothing.
        if (balloonScreen) {
            balloonScreen = false;

            balloonGroup.gameObject.SetActive (false);
            llamaGroup.gameObject.SetActive (true);

            leftButton.SetActive (false);
            rightButton.SetActive (false);

            balloonScreenIcon[0].SetActive (true);
            balloonScreenIcon[1].SetActive (false);

            llamaScreenIcon[0].SetActive (false);
            llamaScreenIcon[1].SetActive (true);

            targetLlama = lastTarget;
            CalaculateUnlockedLlamas ();
            ChangeSelectedLlama ();
            SetSelectedPosition ();
        }
    }

    public void CloseScreen () {
        buyFx.SetActive (false);
        levelGroup.SetActive (true);
        // Deactivating this object runs OnDisable, which drops the purchase subscriptions.
        gameObject.SetActive (false);
        llama.SetActive (true);
        mainScreen.SetActive (true);
    }

    public void OpenScreen () {
        buyFx.SetActive (false);
        // Activating runs OnEnable before the lines below, which then focus the equipped llama.
        this.gameObject.SetActive (true);
        levelGroup.SetActive (false);
        targetLlama = God._god.currentLlama;
        CalaculateUnlockedLlamas ();
        ChangeSelectedLlama ();
    }

    public void CalaculateUnlockedLlamas () {
        int amountOfLLamas = 0;
        for (int i = 0; i < God._god._llamaCollorsData.Length; i++) {
            if (God._god._llamaCollorsData[i].unlocked) {
                amountOfLLamas++;
            }
        }
        // Builds the counter text, for example 4/12, a line break, then the localized llama label.
        unlockedLLamas.text = amountOfLLamas + "/" + God._god._llamaCollorsData.Length + "\n" + LocalizationManager.Localize ("[LLAMA]");
    }

    public void CalaculateUnlockedBalloons () {
        int amountOfBalloons = 0;
        for (int i = 0; i < God._god._balloons.Length; i++) {
            if (God._god._balloons[i].unlocked) {
                amountOfBalloons++;
            }
        }
        unlockedLLamas.text = amountOfBalloons + "/" + God._god._balloons.Length + "\n" + LocalizationManager.Localize ("[BALLOON]");
    }

    public void OnPointerDown (PointerEventData eventData) {
        mouseDown = true;
        // Keeps the pointer data so Update can follow the drag.
        _eventData = eventData;
        lastTouchPos = eventData.position.x;
    }

    public void OnPointerUp (PointerEventData eventData) {
        mouseDown = false;
    }

    /// <summary>
    /// productIndex comes from Purchaser, decoded with the inverse of BuyChar's mapping. Any
    /// successful purchase also sets removeAds to 1, and the result is saved at the end.
    /// </summary>
    public void PurchaseSuccessful (int productIndex) {
        God._god.removeAds = 1;
        buyBlock.SetActive (false);
        // Indices below the llama count minus 1 are llamas. With 10 llamas, product 4 unlocks
        // llama 5.
        if (productIndex < God._god._llamaCollorsData.Length - 1) {
            God._god._llamaCollorsData[productIndex + 1].unlocked = true;
            // Reapplies the skin on the llama in view, which is also equipped on the next line.
            llamas[targetLlama].GetComponent<LlamaSkin> ().SetLlamaSkin ();
            God._god.currentLlama = targetLlama;
            BuyCharFx ();
            CalaculateUnlockedLlamas ();
            ChangeSelectedLlama ();

        } else {
            // Balloon products map back by the inverse offset. With 10 llamas, product 11 unlocks
            // balloon 3.
            God._god._balloons[productIndex - God._god._llamaCollorsData.Length + 2].unlocked = true;
            Debug.Log (God._god._balloons[productIndex - God._god._llamaCollorsData.Length + 2].name);
            // The balloon in view is equipped and its appearance refreshed.
            God._god.equipedBalloon = targetBalloon;
            BuyCharFx ();
            CalaculateUnlockedBalloons ();
            ChangeSelectedBalloon ();
            balloons[targetBalloon].GetComponent<BalloonItem> ().SetBalloonApearence ();
        }

        God._god.SaveGame ();

    }

    public void Restore () {
        Purchaser._purchaser.RestorePurchases ();
    }

    public void PurchaseFailed () {
        // Lifts the input block that BuyChar raised.
        buyBlock.SetActive (false);
    }
}
