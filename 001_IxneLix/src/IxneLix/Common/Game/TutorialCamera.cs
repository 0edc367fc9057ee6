/*
 * Blends the render textures of up to four mask cameras into a half-resolution texture every
 * frame, then copies the result into a texture that backs a UI image's sprite, so the image's
 * alpha hit test follows the blended masks. Awake adds a TutorialMaskCamera to every other camera.
 * OnEnable and OnDisable switch those components on and off, and they also create and destroy the
 * textures and the sprite. Update runs the blend material and then reads the pixels back.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix;

namespace IxneLix.Common.Game
{
    public class TutorialCamera : MonoBehaviour
    {
        public UnityEngine.UI.Image MaskImage;

        RenderTexture _inputMaskTex;

        Material _mat;
        public Material Mat
        {
            get
            {
                // Created on first access and kept, so every frame in Update reuses one material.
                if (_mat == null)
                {
                    _mat = new Material(Shader.Find("Custom/TutorialBlend"));
                }
                return _mat;
            }
        }

        List<TutorialMaskCamera> _maskCams;
        void Awake()
        {
            _maskCams = new List<TutorialMaskCamera>();
            _cam = GetComponent<Camera>();
            // Camera.allCameras lists only the cameras enabled at this moment, so cameras enabled
            // later get no mask component.
            var arr = Camera.allCameras;
            for(int i = 0;i<arr.Length;i++)
            {
                if (arr[i] != _cam)
                {
                    var tutCam = arr[i].gameObject.AddComponent<TutorialMaskCamera>();
                    _maskCams.Add(tutCam);
                }
            }
            // Only pixels with alpha of at least 0.8 in the blended mask accept raycasts on the
            // image.
            MaskImage.alphaHitTestMinimumThreshold = 0.8f;
        }

        Camera _cam;
        void OnEnable()
        {
            for (int i = 0; i < _maskCams.Count; i++)
            {
                _maskCams[i].enabled = true;
            }
            // _cam is set in Awake, which runs before the first OnEnable, and stays null when this
            // object has no Camera.
            if (_cam != null)
            {
                // Half resolution, floored: a 1080x1920 camera gives 540x960, and a width of 1081
                // also gives 540.
                _width = _cam.pixelWidth / 2;
                _height = _cam.pixelHeight / 2;
                // OnDisable destroys both textures, so each enable rebuilds them at the current
                // camera size.
                if (_inputMaskTex == null)
                {
                    _inputMaskTex = new RenderTexture(_cam.pixelWidth / 2, _cam.pixelHeight / 2, 16, RenderTextureFormat.ARGBHalf);
                    _inputMaskTex.wrapMode = TextureWrapMode.Clamp;
                    _inputMaskTex.useMipMap = false;
                    _inputMaskTex.filterMode = FilterMode.Point;
                }
                if (_imageTex == null)
                {
                    _imageTex = new Texture2D(_cam.pixelWidth / 2, _cam.pixelHeight / 2, UnityEngine.TextureFormat.RGBAHalf, false);
                }
                if (MaskImage != null)
                {
                    // The sprite covers the whole texture with a centred pivot, so mask pixels map
                    // one-to-one onto the image.
                    Sprite sp = Sprite.Create(_imageTex, new Rect(0, 0, _width, _height), new Vector2(0.5f, 0.5f));
                    MaskImage.sprite = sp;
                } 
            }
        }

        void OnDisable()
        {
            for (int i = 0; i < _maskCams.Count; i++)
            {
                if (_maskCams[i] != null)
                {
                    _maskCams[i].enabled = false;
                }
            }

            if (MaskImage != null)
            {
                // The sprite was made with Sprite.Create in OnEnable, so this component owns it
                // and destroys it here.
                DestroyImmediate(MaskImage.sprite);
                MaskImage.sprite = null;
            }

            if (_inputMaskTex != null)
            {
                _inputMaskTex.Release();
                DestroyImmediate(_inputMaskTex);
                _inputMaskTex = null;
            }

            if (_imageTex != null)
            {
                DestroyImmediate(_imageTex);
                _imageTex = null;
            }
        }


        int _width;
        int _height;
        Texture2D _imageTex;
        void Update()
        {
            Mat.SetPass(0);
            // Only the first four mask cameras feed _BlendTex0 to _BlendTex3. If a camera has no
            // RTT yet, its slot keeps whatever texture was set before.
            for (int i = 0; i < _maskCams.Count && i<4; i++)
            {
                if (_maskCams[i].RTT != null)
                {
                    Mat.SetTexture("_BlendTex" + i, _maskCams[i].RTT);
                }
            }
            // A null source renders the material's pass alone into _inputMaskTex.
            Graphics.Blit(null, _inputMaskTex, Mat);
            // ReadPixels copies from RenderTexture.active, so the blend target is made active for
            // the read and the previous target is restored afterwards.
            var backupRT = RenderTexture.active;
            RenderTexture.active = _inputMaskTex;
            if (_imageTex != null)
            {
                // Apply uploads the copied pixels to the GPU so the sprite draws the current mask.
                _imageTex.ReadPixels(new Rect(0, 0, _width, _height), 0, 0);
                _imageTex.Apply();
            }

            RenderTexture.active = backupRT;
        }
    } 
}
