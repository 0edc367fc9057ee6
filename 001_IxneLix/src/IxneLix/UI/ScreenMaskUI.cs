/*
 * Static Show puts a full-screen image over the UI through UIManager, sets its color, and can fade
 * it in and out with a DOTween sequence. The callback runs after any fade-in. A color with zero
 * alpha opens nothing: it closes the mask and runs the callback at once. Awake finds the mask
 * image, and Show later reads it from the open instance.
 */
using System;
using UnityEngine;
using DG.Tweening;
using IxneLix.UI;
using UnityEngine.UI;

namespace IxneLix.UI
{
    /// <summary>
    /// 屏蔽界面全屏幕点击事件
    /// 用于锁定玩家操作
    /// </summary>
    public class ScreenMaskUI : UIBase
    {
        private Image _imgMask = null;

        public ScreenMaskUI()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            AutoInit();
            ManualInit();
        }

        public override void OnOpen()
        {
            base.OnOpen();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void AutoInit()
        {
            // Show reads this image from the open instance, so it must be found here.
            _imgMask = transform.Find("mask$").GetComponent<Image>();
        }

        private void ManualInit()
        {
        }

        public static void Show(Color maskColor, float fadeInTime, float fadeOutTime, Action cb)
        {
            // A zero alpha would show nothing, so the mask is closed and cb runs right away.
            if (maskColor.a == 0)
            {
                UIManager.Instance.CloseUI(EUIIDs.ScreenMaskUI);
                if (cb != null)
                    cb();
                return;
            }
            UIManager.Instance.OpenUIWithCB(EUIIDs.ScreenMaskUI, () =>
            {
                ScreenMaskUI ui = UIManager.Instance.FindOpenUI<ScreenMaskUI>(EUIIDs.ScreenMaskUI);
                Image imgMask = ui._imgMask;
                // The sequence below is targeted at this image, so this also stops an earlier
                // Show's fade-out before it can close the new mask.
                imgMask.DOKill();
                imgMask.color = maskColor;
                if (fadeInTime > 0 || fadeOutTime > 0)
                {
                    Sequence seq = DOTween.Sequence().SetTarget(imgMask);
                    if (fadeInTime > 0)
                    {
                        // Starts transparent so the fade goes from 0 up to the requested alpha,
                        // e.g. 0 to 0.6 over fadeInTime.
                        imgMask.color = new Color(maskColor.r, maskColor.g, maskColor.b, 0);
                        seq.Append(imgMask.DOFade(maskColor.a, fadeInTime));
                    }
                    // With only fadeOutTime set, cb runs at the start, before the fade-out.
                    seq.AppendCallback(() =>
                    {
                        if (cb != null)
                            cb();
                    });
                    if (fadeOutTime > 0)
                    {
                        // The mask closes itself only when a fade-out is given. Otherwise it stays
                        // open until something else closes it.
                        seq.Append(imgMask.DOFade(0, fadeOutTime));
                        seq.AppendCallback(() =>
                        {
                            UIManager.Instance.CloseUI(EUIIDs.ScreenMaskUI);
                        });
                    }
                }
                else
                {
                    if (cb != null)
                        cb();
                }
            });
        }
    }
}
