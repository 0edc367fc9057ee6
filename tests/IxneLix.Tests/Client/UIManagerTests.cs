using System.Collections.Generic;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class UIManagerTests
    {
        const int TipId = 10009;

        // A panel opens by id under its layer's canvas, closes into the cache, comes back from the cache as the
        // same object, and closes when its mask is clicked.
        [Fact]
        public void OpenCloseCacheAndCloseByMask()
        {
            ClientGame.Start();
            UIManager ui = UIManager.Instance;

            ui.OpenUI(TipId);
            ClientGame.Frames(2);
            Assert.True(ui.IsUIOpen(TipId));
            UIBase panel = ui.FindOpenUI("UICommonTip");
            Assert.Equal("Canvas2", panel.transform.parent.name);

            ui.CloseUI(TipId);
            ClientGame.Frames(1);
            Assert.False(ui.IsUIOpen(TipId));
            Assert.Same(panel, ui.FindCachedUI("UICommonTip"));
            Assert.False(panel.gameObject.activeSelf);

            ui.OpenUI(TipId);
            ClientGame.Frames(1);
            Assert.Same(panel, ui.FindOpenUI("UICommonTip"));
            Assert.True(panel.gameObject.activeSelf);

            GameObject mask = panel.transform.Find("img_mask").gameObject;
            ExecuteEvents.Execute(mask, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            ClientGame.Frames(1);
            Assert.False(ui.IsUIOpen(TipId));
        }

        // A screen mask shown again while the first one fades out stays up for its own fade, not the first one's.
        [Fact]
        public void ScreenMaskShownAgainKeepsItsOwnFade()
        {
            ClientGame.Start();
            int shown = 0;
            ScreenMaskUI.Show(Color.black, 0.1f, 0.5f, () => shown++);
            ClientGame.Frames(6);
            Assert.Equal(1, shown);
            ScreenMaskUI.Show(Color.black, 0.1f, 1.5f, () => shown++);
            ClientGame.Frames(30);
            Assert.Equal(2, shown);
            Assert.True(UIManager.Instance.IsUIOpen("ScreenMaskUI"));
            ClientGame.Frames(30);
            Assert.False(UIManager.Instance.IsUIOpen("ScreenMaskUI"));
        }

        // An id missing from ui_info cannot be opened; an unknown name is logged and opens nothing.
        [Fact]
        public void UnknownPanelIdIsRefused()
        {
            ClientGame.Start();
            Assert.Throws<KeyNotFoundException>(() => UIManager.Instance.OpenUI(99999));
            UIManager.Instance.OpenUI("UINoSuchPanel");
            ClientGame.Frames(1);
            Assert.False(UIManager.Instance.IsUIOpen("UINoSuchPanel"));
        }
    }
}
