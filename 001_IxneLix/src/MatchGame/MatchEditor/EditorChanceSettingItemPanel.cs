/*
 * One row of a chance-setting list: it shows a chip's menu icon, its raw chance in an input field,
 * and its share as a percentage. Initialize binds the row to a chip and subscribes to the
 * manager's chance-change event, which OnDestroy removes. The public button and input handlers are
 * not wired in this class.
 */
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorChanceSettingItemPanel : MonoBehaviour
    {
        public Image ChipImage;
        public InputField ChanceInputField;
        public Text ChanceLabel;

        PBChipInfo _editorBirthPoint;
        
        public EditorChanceSettingItemPanel()
        {
        }

        /// <summary>
        /// Must run before any handler, since they all read _editorBirthPoint. A percent value of
        /// 0.125 is shown as 12.50%.
        /// </summary>
        public void Initialize(PBChipInfo t_chip)
        {
            ChipImage.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(t_chip.chip_id);
            _editorBirthPoint = t_chip;
            SingletonBase<EditorChanceSettingManager>.GetInstance().OnChanceChange += OnChanceChange;
            uint Chance =SingletonBase<EditorChanceSettingManager>.GetInstance().GetChance(_editorBirthPoint.chip_id);
            
            ChanceInputField.text = Chance.ToString();
            var ChanceValue = SingletonBase<EditorChanceSettingManager>.GetInstance().GetChancePercent(_editorBirthPoint.chip_id);
            ChanceLabel.text = $"{(ChanceValue * 100).ToString("0.00")}%";
        }

        private void OnDestroy()
        {
            SingletonBase<EditorChanceSettingManager>.GetInstance().OnChanceChange -= OnChanceChange;
        }
        
        /// <summary>
        /// Steps the text down by one, never below zero; non-numeric text is left alone. Only the
        /// text changes here.
        /// </summary>
        public void OnClickMinus()
        {
            string sChance = ChanceInputField.text;
            int iChance;
            if (int.TryParse(sChance, out iChance))
            {
                iChance--;
                if (iChance < 0)
                    iChance = 0;
                ChanceInputField.text = iChance.ToString();
            }
        }
        
        /// <summary>
        /// Steps the text up by one; nothing is stored from here.
        /// </summary>
        public void OnClickAdd()
        {
            string sChance = ChanceInputField.text;
            int iChance;

            if (int.TryParse(sChance, out iChance))
            {
                iChance++;
                ChanceInputField.text = iChance.ToString();
            }

        }
        
        public void OnInputFieldTextChange()
        {
            string sChance = ChanceInputField.text;
            uint iChance;
            // Text that is not a non-negative integer fails the parse and nothing is stored.
            if(uint.TryParse(sChance,out iChance))
            {
                if (iChance < 0)
                    iChance = 0;
                ChanceInputField.text = iChance.ToString();
                SingletonBase<EditorChanceSettingManager>.GetInstance().SetChance(_editorBirthPoint.chip_id,iChance);
            }
        }

        /// <summary>
        /// The arguments are ignored, and each notification recomputes this row's own percentage.
        /// The label is therefore refreshed even when another chip's chance was the one set.
        /// </summary>
        void OnChanceChange(uint id,uint chance)
        {
            float ChanceValue =SingletonBase<EditorChanceSettingManager>.GetInstance().GetChancePercent(_editorBirthPoint.chip_id);
            ChanceLabel.text = $"{(ChanceValue * 100).ToString("0.00")}%";

        }

    }
}
