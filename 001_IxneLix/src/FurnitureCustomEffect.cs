/*
 * Plays a furniture piece's own spawn effects. On the first PlayEffect call it instantiates one
 * hidden copy of each non-null prefab, and every call then restarts all of those copies. It also
 * carries the animator controller that FurnitureInstance may attach when this piece becomes the
 * current selection.
 */
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Load;


public class FurnitureCustomEffect : MonoBehaviour
{
    public RuntimeAnimatorController animatorController;
    public List<GameObject> SpawnEffectPrefabs;

    List<GameObject> runtimeSpawnEffects;
    bool Inited;

    void Init()
    {
        if (SpawnEffectPrefabs == null)
            return;

        int count = SpawnEffectPrefabs.Count;
        runtimeSpawnEffects = new List<GameObject>();

        for (int i = 0; i < count; i++)
        {
            if (SpawnEffectPrefabs[i] == null)
                continue;

            GameObject effect = GameObject.Instantiate(SpawnEffectPrefabs[i]);
            runtimeSpawnEffects.Add(effect);
            effect.SetActive(false);
        }

        Inited = true;
    }

    public void PlayEffect(Transform root)
    {
        if (!Inited)
            Init();

        int count = runtimeSpawnEffects.Count;
        for (int i = 0; i < count; i++ )
        {
            runtimeSpawnEffects[i].transform.SetParent(root, false);
            PlayEffect(runtimeSpawnEffects[i]);
        }
    }

    /// <summary>
    /// Turning the object off and on again restarts it even if it is still playing.
    /// </summary>
    void PlayEffect(GameObject effect)
    {
        effect.SetActive(false);
        effect.SetActive(true);
    }
}
