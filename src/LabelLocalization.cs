/*
 * Replaces the Text component's content on the same object with the localized form of the stored
 * tag string.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelLocalization : MonoBehaviour {

	public string text;

    public void Localize()
    {
        // An empty tag leaves the Text untouched.
        if (text == string.Empty)
        return;

        GetComponent<Text>().text = LocalizationManager.Localize(text);
    }
}
