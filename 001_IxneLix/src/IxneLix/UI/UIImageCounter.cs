/*
 * Loads a sprite by name through the UI resource manager and assigns it to the given Image when
 * loading finishes; if the Image is null or destroyed by then, nothing is assigned.
 */
using UnityEngine;
using IxneLix.Common.Utility;
using IxneLix.Common;
using IxneLix.Common.Resource;
using IxneLix.Common.Game;
using UnityEngine.UI;
namespace IxneLix.UI
{
    public class UIImageCounter : MonoBehaviour
    {
        public void LoadImage(UnityEngine.UI.Image image, string spriteName)
        {
            MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(spriteName, (sprite) =>
            {
                OnImageLoadComplete(image, sprite);
            });
        }
        private void OnImageLoadComplete(UnityEngine.UI.Image image, UnityEngine.Sprite sprite)
        {
            if (image == null)
                return;
            image.sprite = sprite;
        }
    }
}
