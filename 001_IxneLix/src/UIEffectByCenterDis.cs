/*
 * Each item clones its first child Image and Text materials and points every child image and text
 * at those clones. OnChange then drives the clone's _EffectValue and shrinks the item's Trans as
 * the value grows.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IEffectItemInterface
{
    void OnChange(float value);
}

public class UICenterEffectItem : MonoBehaviour, IEffectItemInterface
{
    public RectTransform Trans;

    private Material _imageMaterial;
    private Material _textMaterial;
    private float _preValue = -1;

    /// <summary>
    /// Only the first child's material is cloned, so all children change together. The clones are
    /// destroyed in OnDestroy.
    /// </summary>
    public void Start()
    {
        var images = gameObject.GetComponentsInChildren<Image>();
        for (var i = 0; i < images.Length; i++)
        {
            if (i == 0)
            {
                _imageMaterial = Instantiate(images[i].material);
            }
            images[i].material = _imageMaterial;
        }

        var texts = gameObject.GetComponentsInChildren<Text>();
        for (var i = 0; i < texts.Length; i++)
        {
            if (i == 0)
            {
                _textMaterial = Instantiate(texts[i].material);
            }
            texts[i].material = _textMaterial;
        }
    }

    private void OnDestroy()
    {
        if (_imageMaterial != null)
        {
            Destroy(_imageMaterial);
        }
        if (_textMaterial != null)
        {
            Destroy(_textMaterial);
        }
    }

    public void OnChange(float value)
    {
        // _preValue starts at -1, so the first call applies and repeated equal values are skipped.
        // Calls before Start do nothing. Example: 0.4 gives _EffectValue 1.2 and scale 0.8.
        if (value != _preValue && _imageMaterial != null)
        {
            _preValue = value;
            _imageMaterial.SetFloat("_EffectValue", value * 3f);
            var scale = Trans.localScale;
            scale.x = 1.0f - 0.5f * value;
            scale.y = 1.0f - 0.5f * value;
            Trans.localScale = scale;
        }
    }
}
