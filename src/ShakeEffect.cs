using System.Collections;
using UnityEngine;

/// <summary>
/// On the camera: Shake moves it randomly by up to amount for a moment, then puts it back.
/// </summary>
public class ShakeEffect : MonoBehaviour {

    public static ShakeEffect _shake;
    public float duration = 0.3f;

    void Awake() {
        _shake = this;
    }

    public void Shake(float amount) {
        StartCoroutine(Shaking(amount));
    }

    IEnumerator Shaking(float amount) {
        Vector3 start = transform.localPosition;
        float end = Time.time + duration;
        while (Time.time < end) {
            transform.localPosition = start + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
            yield return null;
        }
        transform.localPosition = start;
    }
}
