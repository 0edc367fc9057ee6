/*
 * Fades effects by driving the alpha of _TintColor on the shared materials of all child renderers,
 * in edit mode too. Awake collects those materials and sets their alpha to 1. Update writes Alpha
 * only when it differs from the last value written.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class UISetTintColorAlpha : MonoBehaviour
{
    private float _preAlpha;
    [Range(0, 1)]
    public float Alpha = 1;
    private List<Material> _materials = new List<Material>();

    private void Awake()
    {
        _preAlpha = 1;
        var rList = GetComponentsInChildren<Renderer>();
        foreach (var r in rList)
        {
            // sharedMaterials are the material assets themselves, so changes reach every renderer
            // that uses them, even outside this object. A material used by two renderers is
            // collected twice.
            var ms = r.sharedMaterials;
            for (var i = 0; i < ms.Length; i++)
            {
                if (ms[i] == null)
                {
                    continue;
                }

                if (ms[i].HasProperty("_TintColor"))
                {
                    _materials.Add(ms[i]);
                    var c = ms[i].GetColor("_TintColor");
                    c.a = 1f;
                    ms[i].SetColor("_TintColor", c);
                }
            }

        }
    }

    private void Update()
    {
        if (_preAlpha != Alpha)
        {
            _preAlpha = Alpha;
	        for (var i = 0; i < _materials.Count; i++)
            {
                var c = _materials[i].GetColor("_TintColor");
                c.a = Alpha;
                _materials[i].SetColor("_TintColor", c);
            }
        }
    }
}
