/*
 * On a furniture mesh whose variants differ only by texture: shows the texture listed for the
 * chosen furniture id on the mesh's material (FurnitureInstance.PlayAnimateTexture).
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimateTextureBehaviour : MonoBehaviour
{
    public List<int> furnitureIds = new List<int>();
    public List<Texture> textures = new List<Texture>();

    public void PlayAnimation(int id)
    {
        int index = furnitureIds.IndexOf(id);
        Renderer meshRenderer = GetComponent<Renderer>();
        if (index >= 0 && index < textures.Count && meshRenderer != null && meshRenderer.material != null)
        {
            meshRenderer.material.mainTexture = textures[index];
        }
    }
}
