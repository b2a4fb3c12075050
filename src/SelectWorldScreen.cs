/*
 * Runs a horizontally dragged world selector. FixedUpdate turns mouse drag distance into a
 * fractional world position, rounds it to the world in focus and slides the group toward it,
 * clamped between minValue and maxValue. When the rounded world changes, ChangeSelected updates
 * God._god.currentWorld, the scales, the marker squares, the ribbon animation, the subtitle and
 * the remove-ads prompt. Releasing the mouse settles on the rounded world.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectWorldScreen : MonoBehaviour {
    /// <summary>
    /// Set in Awake so that other scripts can reach the active screen.
    /// </summary>
    public static SelectWorldScreen _selectWorldscreen;
    public float minValue;
    public float maxValue;
    public float targetWorld;
    Vector3 target;
    public Transform worldGroup;
    Vector3 startPosition;
    public int lastZoomed;
    public int currentZoomed;
    public GameObject[] _worlds;
    /// <summary>
    /// Scale the focused world eases toward. ChangeSelected snaps the world that loses focus back
    /// to 0.7.
    /// </summary>
    Vector3 vectorZoom = new Vector3 (0.9f, 0.9f, 0.9f);
    int selectedWorld;
    Vector3 localPoint;
    RectTransform cachedRectTransform;
    float lastTouchPos;
    /// <summary>
    /// Static, so other scripts can check whether a drag is in progress.
    /// </summary>
    public static bool mouseDown;
    public GameObject[] squares;
    public GameObject particlesUnlock;
    public Animator ribbonAnimator;
    public Text woldName;
    public GameObject removeAds;

    void Awake () {
        _selectWorldscreen = this;
    }
    void Start () {
        startPosition = worldGroup.transform.position;
        SetSideSelection (0, 1);
    }

    void FixedUpdate () {
        // Escape quits the app, but only while the warning panel is hidden.
        if (Input.GetKeyDown (KeyCode.Escape) == true && LlamaWarning._llamaWarning.gameObject.activeSelf == false) {
            Application.Quit ();
        }
        if (Input.GetMouseButton (0)) {
            if (!mouseDown) {
                mouseDown = true;
                lastTouchPos = Input.mousePosition.x;
            }
        } else {

            // On release, the world the drag rounded to becomes the resting selection.
            if (mouseDown) {
                lastTouchPos = Input.mousePosition.x;
                mouseDown = false;
                selectedWorld = currentZoomed;
            }

        }
        if (mouseDown) {
            // Every 200 pixels of drag move one world; dragging left moves forward. From world 2,
            // a 250 pixel drag left gives 3.25.
            targetWorld = selectedWorld + (lastTouchPos - Input.mousePosition.x) / 200f;
        } else {
            targetWorld = selectedWorld;
        }
        // Rounding 3.25 gives 3, then the result is clamped to a valid index of _worlds.
        currentZoomed = (int) Mathf.Round (targetWorld);
        if (currentZoomed <= 0) {
            currentZoomed = 0;
        } else if (currentZoomed >= _worlds.Length - 1) {
            currentZoomed = _worlds.Length - 1;
        }

        // Worlds are 2.99 units apart. The group moves opposite to the world index and is clamped
        // to the range set in the inspector.
        target = new Vector3 (targetWorld * -2.99f + startPosition.x, startPosition.y, startPosition.z);
        if (target.x > maxValue) {
            target = new Vector3 (maxValue, startPosition.y, startPosition.z);
        } else if (target.x < minValue) {
            target = new Vector3 (minValue, startPosition.y, startPosition.z);
        }
        // Covers a fifth of the remaining gap each step, so the motion slows as it nears the
        // target.
        float distance = Mathf.Abs (target.x - worldGroup.position.x) / 5f;
        worldGroup.position = Vector3.MoveTowards (worldGroup.position, target, distance);

        _worlds[currentZoomed].transform.localScale = Vector3.Slerp (_worlds[currentZoomed].transform.localScale, vectorZoom, Time.deltaTime * 15f);
        _worlds[currentZoomed].transform.position = Vector3.Slerp (_worlds[currentZoomed].transform.position, new Vector3 (_worlds[currentZoomed].transform.position.x, _worlds[currentZoomed].transform.position.y, _worlds[currentZoomed].transform.position.z), Time.deltaTime * 15f);

        // The selection logic runs only when the rounded world changes, not on every step.
        if (currentZoomed != lastZoomed) {
            ChangeSelected (lastZoomed, currentZoomed);
            lastZoomed = currentZoomed;
        }

    }

    public void UnlockWorld () {
        SoundManager._soundManager.PlayUnlockLevel ();
        particlesUnlock.SetActive (false);
        particlesUnlock.SetActive (true);
    }

    void OnEnable () {
        particlesUnlock.SetActive (false);
    }
    public void ChangeSelected (int last, int current) {

        God._god.currentWorld = current;
        _worlds[last].transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
        if (_worlds[current].GetComponent<WorldCanvas> () != null) {
            _worlds[current].GetComponent<WorldCanvas> ().SelectWorld ();
        }
        if (_worlds[last].GetComponent<WorldCanvas> () != null) {
            _worlds[last].GetComponent<WorldCanvas> ().DeselectWorld ();
        }
        squares[last].transform.localScale = new Vector3 (1, 1, 1);
        squares[current].transform.localScale = new Vector3 (3, 3, 3);
        ribbonAnimator.Play ("Ribbon", 0, 0f);

        string subtitleKey;
        if (God._god.currentWorld > 0) {
            // World 0 uses the endless subtitle key; world 3 uses [WORLD_3_SUB].
            subtitleKey = "[WORLD_" + God._god.currentWorld + "_SUB]";
        } else {
            subtitleKey = "[WORLD_ENDLESS_SUB]";
        }
        woldName.text = LocalizationManager.Localize (subtitleKey);
        SoundManager._soundManager.PlayDefaultButton ();

    // The remove-ads prompt appears only on world index 7, and only while removeAds is 0.
    if (current == 7 && God._god.removeAds == 0) {
        removeAds.SetActive (true);
    } else {
        removeAds.SetActive (false);
    }
    }

    public void SetSideSelection (int last, int current) {
        // Unlike ChangeSelected, this stores current - 1 as the current world.
        God._god.currentWorld = current - 1;
        _worlds[last].transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
        if (_worlds[current].GetComponent<WorldCanvas> () != null) {
            _worlds[current].GetComponent<WorldCanvas> ().SelectWorld ();
        }
        if (_worlds[last].GetComponent<WorldCanvas> () != null) {
            _worlds[last].GetComponent<WorldCanvas> ().DeselectWorld ();
        }
        squares[last].transform.localScale = new Vector3 (1, 1, 1);
        squares[current].transform.localScale = new Vector3 (3, 3, 3);
        // Start calls this with (0, 1), so FixedUpdate rests on world 1. If lastZoomed differs,
        // the first ChangeSelected then sets currentWorld to 1.
        selectedWorld = current;
    }

    public void SnapDirectToPosition () {
        // Jumps to the last computed target and skips the easing.
        worldGroup.position = target;
    }

    void OnDisable () {

        // Ends any drag in progress, so re-enabling does not resume it from a stale press.
        lastTouchPos = Input.mousePosition.x;
        mouseDown = false;
        selectedWorld = currentZoomed;
    }
}
