/*
 * Loads the scene named in sceneName when its object is clicked, and hides itself while a
 * conversation runs. Event 20101 deactivates the game object and 20102 reactivates it. Listeners
 * are registered in Start and removed in OnDestroy rather than tied to enable and disable, so they
 * stay registered while the object is inactive and the end event can show it again.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Auror.UI
{
    public class SceneTrigger : MonoBehaviour, IPointerClickHandler
    {
        public string sceneName;

        private void Start()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(20101, OnConversationStart);
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(20102, OnConversationEnd);
        }

        protected void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(20101, OnConversationStart);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(20102, OnConversationEnd);
        }

        private void OnConversationStart(ClientEvent e)
        {
            gameObject.SetActive(false);
        }

        private void OnConversationEnd(ClientEvent e)
        {
            gameObject.SetActive(true);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            SceneMgr.Instance.LoadScene(sceneName);
        }
    }
}
