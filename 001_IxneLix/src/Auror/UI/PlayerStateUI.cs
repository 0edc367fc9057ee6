/*
 * Shows the player's chapter, gold, health and magic power in four Text fields. Start fills all
 * four from the PlayerData singleton through UpdateUI. After that, three client events update
 * gold, health and magic power directly, without reading PlayerData again. The chapter changes
 * only when UpdateUI is called again. Listeners are added in Awake and removed in OnDestroy, so
 * the ClientEventManager singleton must be reachable when this component wakes.
 */
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.ClientEvents;

namespace Auror.UI
{
    public class PlayerStateUI : MonoBehaviour
    {
        [SerializeField] private Text ChapterNum; //章节
        [SerializeField] private Text GoldNum; //金币数
        [SerializeField] private Text HealthNum; //生命数
        [SerializeField] private Text MagicPowerNum; //魔力数

        /// <summary>
        /// Reads each value from PlayerData and writes it as a plain integer, with no formatting.
        /// </summary>
        public void UpdateUI()
        {
            var chapter = PlayerData.GetInstance().GetChapter();
            ChapterNum.text = chapter.ToString();
            HealthNum.text = PlayerData.GetInstance().GetHp().ToString();
            GoldNum.text = PlayerData.GetInstance().GetGold().ToString();
            MagicPowerNum.text = PlayerData.GetInstance().GetMp().ToString();
        }

        private void Awake()
        {
            RegisterListenEvent();
        }

        private void OnDestroy()
        {
            UnregisterListenEvent();
        }

        /// <summary>
        /// Each handler takes the event's first parameter as an int and puts it straight into the
        /// matching text field.
        /// </summary>
        private void OnGoldChanged(ClientEvent eve)
        {
            var value = eve.GetParameter<int>(0);
            GoldNum.text = value.ToString();
        }
        private void OnHealthChanged(ClientEvent eve)
        {
            var value = eve.GetParameter<int>(0);
            HealthNum.text = value.ToString();
        }
        private void OnMPChanged(ClientEvent eve)
        {
            var value = eve.GetParameter<int>(0);
            MagicPowerNum.text = value.ToString();
        }
        /// <summary>
        /// Event 10002 drives health, 10001 gold and 10003 magic power. UnRegisterEvent must
        /// receive the same id and handler pairs, or the listeners stay attached.
        /// </summary>
        private void RegisterListenEvent()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(10002, OnHealthChanged);
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(10001, OnGoldChanged);
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(10003, OnMPChanged);
        }

        private void Start()
        {
            UpdateUI();
        }
        private void UnregisterListenEvent()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(10002, OnHealthChanged);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(10001, OnGoldChanged);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(10003, OnMPChanged);
        }
    }
}
