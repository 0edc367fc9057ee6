/*
 * Represents one row in a level list. Refresh writes a numbered title, with the lock text in
 * brackets if present, and turns the row's toggle off. IsOn then reports whether the user has
 * ticked it.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class EditorUIMultiOptItem : MonoBehaviour
    {
        private Text lblDes;
        private Toggle btnToggle;

        public string level_id;

        private void Awake()
        {
            lblDes = transform.Find("Label").GetComponent<Text>();
            btnToggle = GetComponent<Toggle>();
        }

        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// Numbering starts at 1. For example, index 2 with lock "L" and title "T" gives "3.[L]T",
        /// and without a lock it gives "3.T". Refresh relies on Awake having cached the label and
        /// toggle.
        /// </summary>
        public void Refresh(int index, PBLevelDescription level)
        {
            string info = string.Empty;
            if (string.IsNullOrEmpty(level.Lock))
            {
                info = string.Format("{0}.{1}", index + 1, level.Title);
            }
            else
            {
                info = string.Format("{0}.[{1}]{2}", index + 1, level.Lock, level.Title);
            }
            lblDes.text = info;
            btnToggle.isOn = false;
        }

        public bool IsOn()
        {
            return btnToggle.isOn;
        }
    }

}
