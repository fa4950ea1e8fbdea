/*
 * Fills shared materials with textures from Resources when they have none, and empties them again.
 * Init always picks the first name of each pair because hd is false. Font material 0 gets
 * fontTextureNames[2] when isAsia, and otherwise shares font material 1's texture. Clear nulls
 * them all, so the next Init reloads them.
 */
using UnityEngine;

public class RetinaResource : MonoBehaviour
{
	public RetinaResourceItem[] list;

	public Material[] fontMaterials;

	public string[] fontTextureNames;

	public RetinaResource()
	{
	}

    public void Init()
    {
        Debug.Log("RetinaResource:Init");

        bool hd = false;

        foreach (var el in list)
        {
            if (el.mat.mainTexture == null)
            {
                el.mat.mainTexture = (Texture)Resources.Load(el.textureNames[hd ? 1 : 0]);
            }
        }
        if (fontMaterials[1].mainTexture == null)
        {
            fontMaterials[1].mainTexture = (Texture)Resources.Load(fontTextureNames[hd ? 1 : 0]);
        }
        if (fontMaterials[0].mainTexture == null)
        {
            if (InterfaceAPvDZ.isAsia)
            {
                fontMaterials[0].mainTexture = (Texture)Resources.Load(fontTextureNames[2]);
            }
            else
            {
                fontMaterials[0].mainTexture = fontMaterials[1].mainTexture;
            }
        }

        // Requires list to hold at least eight entries.
        list[7].mat.mainTextureScale = new Vector2(1f, 0.75f);
    }

    public void Clear()
    {
        Debug.Log("RetinaResource:Clear");

        foreach (var el in list)
        {
            el.mat.mainTexture = null;
        }

        fontMaterials[0].mainTexture = fontMaterials[1].mainTexture = null;
    }
}
