/*
 * Paints a llama model to match one entry of God._god._llamaCollorsData, chosen by id. Every
 * renderer in llamaParts gets the body material, and the hat and collar renderers get their own
 * material and mesh. Unlocked entries use the full-colour materials and locked ones the
 * desaturated set. Start applies the look once; the method is public so it can be run again after
 * the entry's unlocked flag changes.
 */
using UnityEngine;

public class LlamaSkin : MonoBehaviour 
{
	public int id;
	public SkinnedMeshRenderer hat;
	public SkinnedMeshRenderer colar;
	public SkinnedMeshRenderer[] llamaParts;
	
	void Start () 
	{
		SetLlamaSkin();	
	}
	public void SetLlamaSkin()
	{
		// The unlocked flag picks the material set only; both branches assign the same hat and
		// collar meshes.
		if(God._god._llamaCollorsData[id].unlocked)
		{
			for(int i = 0; i < llamaParts.Length; i++)
			{
				llamaParts[i].material = God._god._llamaCollorsData[id].materialLlama;
			}
			// Entry 0 has no accessories, so its hat and collar objects are switched off instead
			// of being given materials.
			if(id == 0)
			{
				hat.gameObject.SetActive(false);
				colar.gameObject.SetActive(false);
			}else{
				hat.material = God._god._llamaCollorsData[id].hat;
				colar.material = God._god._llamaCollorsData[id].colar;
				hat.sharedMesh = God._god._llamaCollorsData[id].hatMesh;
				colar.sharedMesh = God._god._llamaCollorsData[id].colarMesh;
			}
		}else{
			for(int i = 0; i < llamaParts.Length; i++)
			{
				llamaParts[i].material = God._god._llamaCollorsData[id].materialLlamaDessaturated;
			}
			if(id == 0)
			{
				hat.gameObject.SetActive(false);
				colar.gameObject.SetActive(false);
			}else{
				hat.material = God._god._llamaCollorsData[id].hatDessaturated;
				colar.material = God._god._llamaCollorsData[id].colarDessaturated;
				hat.sharedMesh = God._god._llamaCollorsData[id].hatMesh;
				colar.sharedMesh = God._god._llamaCollorsData[id].colarMesh;
			}
		}
		
	}
}
