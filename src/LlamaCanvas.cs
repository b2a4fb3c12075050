/*
 * Shows the currently selected llama on a UI canvas. It applies the skin materials, hides or swaps
 * hat and collar meshes, and plays an idle animation that is picked at random once and then kept.
 */
using UnityEngine;

public class LlamaCanvas : MonoBehaviour
{
    public Animator _anim;
    public SkinnedMeshRenderer hat;
    public SkinnedMeshRenderer colar;
    public SkinnedMeshRenderer[] llamaParts;

    private string idleAnimation = string.Empty;

    // Use this for initialization
    void Start()
    {
        SetLlamaSkin();
    }

    private void OnEnable()
    {
        // Unity calls OnEnable before the first Start, so on first activation SetLlamaSkin's idle
        // animation replaces this one; on later enables this animation plays.
        _anim.Play("LlamaCanvas_2");
    }

    public void SetLlamaSkin()
    {
        int _id = God._god.currentLlama;
        for (int i = 0; i < llamaParts.Length; i++)
        {
            llamaParts[i].material = God._god._llamaCollorsData[_id].materialLlama;
        }

        // Skin 0 has no hat or collar, so both are hidden instead of being given assets.
        if (_id == 0)
        {
            hat.gameObject.SetActive(false);
            colar.gameObject.SetActive(false);
        }
        else
        {
            hat.material = God._god._llamaCollorsData[_id].hat;
            colar.material = God._god._llamaCollorsData[_id].colar;
            hat.sharedMesh = God._god._llamaCollorsData[_id].hatMesh;
            colar.sharedMesh = God._god._llamaCollorsData[_id].colarMesh;
            hat.gameObject.SetActive(true);
            colar.gameObject.SetActive(true);
        }
        if (idleAnimation == string.Empty)
        {
            // Random.Range(1, 3) with ints gives 1 or 2, so the idle is LlamaCanvas_1 or
            // LlamaCanvas_2. It is chosen once and reused on every later call.
            idleAnimation = "LlamaCanvas_" + Random.Range(1, 3);
        }
        _anim.Play(idleAnimation, 0, 0);
    }

}
