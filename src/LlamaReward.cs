/*
 * Dresses a llama model in the skin with a given index, as LlamaBox does when revealing an
 * unlocked skin, and can restart a fixed animation each time it is enabled.
 */
using UnityEngine;

public class LlamaReward : MonoBehaviour
{
    public SkinnedMeshRenderer hat;
    public SkinnedMeshRenderer colar;
    public SkinnedMeshRenderer[] llamaParts;
    public bool animate;

    public void OnEnable()
    {
        // When animate is set, each enable restarts LlamaCanvas_2 from its first frame.
        if (animate)
        {
            GetComponent<Animator>().Play("LlamaCanvas_2",0,0);
        }
    }

    public void SetLlamaSkin(int id)
    {
        for (int i = 0; i < llamaParts.Length; i++)
        {
            // Every part gets the same body material from the skin entry; the id must be a valid
            // index into God's skin data.
            llamaParts[i].material = God._god._llamaCollorsData[id].materialLlama;
        }

        // Skin 0 has no hat or collar, so both are hidden.
        if (id == 0)
        {
            hat.gameObject.SetActive(false);
            colar.gameObject.SetActive(false);
        }
        else
        {
            hat.material = God._god._llamaCollorsData[id].hat;
            colar.material = God._god._llamaCollorsData[id].colar;
            hat.sharedMesh = God._god._llamaCollorsData[id].hatMesh;
            colar.sharedMesh = God._god._llamaCollorsData[id].colarMesh;
            hat.gameObject.SetActive(true);
            colar.gameObject.SetActive(true);
        }
    }
}
