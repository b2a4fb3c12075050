using UnityEngine;

/// <summary>
/// A balloon of the skin screen, shown owned or locked from God._god._balloons[id], as LlamaSkin
/// does for the llamas.
/// </summary>
public class BalloonItem : MonoBehaviour {

    public int id;
    public GameObject unlockedModel;
    public GameObject lockedModel;

    void Start() {
        SetBalloonApearence();
    }

    public void SetBalloonApearence() {
        unlockedModel.SetActive(God._god._balloons[id].unlocked);
        lockedModel.SetActive(!God._god._balloons[id].unlocked);
    }
}
