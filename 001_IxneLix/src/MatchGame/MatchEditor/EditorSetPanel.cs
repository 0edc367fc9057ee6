/*
 * Edits how the chip picked by the editor brush is spawned: its weight and grade, plus the link
 * number and max drop of the birth pattern that holds it in the current level. Start finds the
 * fields, reads the existing values through InitCurLevelSet and shows the chip's icon. On confirm,
 * the parsed values overwrite the first matching chip entry and its pattern; if there is no match,
 * a new group holding one pattern with one chip is appended. An optional label shows the chip's
 * share of the total weight and updates as the weight field changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using IxneLix.Common.Config;
using ClientEventManager = IxneLix.Common.ClientEvents.ClientEventManager;
using System;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorSetPanel : UIBase
    {
        private Button _closeBtn;
        private Button _enterBtn;
        private InputField _numberInput;
        private InputField _weightInput;
        private InputField _gradeInput;
        /// <summary>
        /// This field is public and checked for null at every use; when no drop field is assigned,
        /// _drop keeps the value InitCurLevelSet read and is written back unchanged.
        /// </summary>
        public InputField DropInput;
        private Text _percentText;
        private Image _icon;

        /// <summary>
        /// These cache the values read from or written to the level. They start at 0 and keep the
        /// last loaded or parsed values between calls.
        /// </summary>
        private int _number;
        private int _weight;
        private int _grade;
        private int _drop;

        void Start()
        {
            _closeBtn = transform.Find("Background/close").GetComponent<Button>();
            _enterBtn = transform.Find("Background/enter").GetComponent<Button>();
            _numberInput = transform.Find("Background/number").GetComponent<InputField>();
            _weightInput = transform.Find("Background/weight").GetComponent<InputField>();
            _icon = transform.Find("Background/icon").GetComponent<Image>();

            // The grade field and the TextPercent label are optional children, and every later use
            // checks them for null.
            var grade = transform.Find("Background/grade");
            if (grade != null)
            {
                _gradeInput = grade.GetComponent<InputField>();
            }

            var percentText = transform.Find("TextPercent");
            if (percentText != null)
            {
                _percentText = percentText.GetComponent<Text>();

                // The listener is added only when the label exists, so weight edits refresh the
                // percent only on panels that have one.
                _weightInput.onValueChanged.AddListener((value)=>
                {
                    _percentText.text = string.Format("{0:0.00%}", GetChancePercent());
                });
            }

            _enterBtn.onClick.AddListener(OnEnterClick);
            _closeBtn.onClick.AddListener(OnCloseClick);
            InitCurLevelSet();
            _icon.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(EditorBrush.Current.Chip_Tool.chip_id);
        }

        private void OnEnterClick()
        {
            // The number must parse, and the weight must parse and be non-negative; a bad entry
            // returns without hiding the panel. Because the out targets are the cached fields, a
            // failed parse has already set that field to 0.
            if (!int.TryParse(_numberInput.text, out _number) || !int.TryParse(_weightInput.text, out _weight) || _weight < 0)
            {
                return;
            }
            if(_gradeInput != null)
            {
                // This check is skipped when the panel has no grade field, and _grade then keeps
                // the loaded value.
                if (!int.TryParse(_gradeInput.text, out _grade) || _grade < 0)
                {
                    return;
                }
            }
            if(DropInput != null)
            {
                if (!int.TryParse(DropInput.text, out _drop))
                {
                    return;
                }
            }
            List<PBBirthPatternGroup> groups = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.pattern_group;
            // A match needs a group whose birth_type equals the brush chip's type and a chip in it
            // with the same chip_id. Link and max_drop belong to the pattern, so they change for
            // every chip that shares that pattern.
            foreach (var item in groups)
            {
                if (item.birth_type == EditorBrush.Current.Chip_Tool.chip_type)
                {
                    foreach (var item_birth in item.birth_pattern)
                    {
                        foreach (var item_info in item_birth.chips)
                        {
                            if(item_info.chip_id == EditorBrush.Current.Chip_Tool.chip_id)
                            {
                                item_info.weight = (uint)_weight;
                                item_info.grade = (uint)_grade;
                                item_birth.link = _number;
                                item_birth.max_drop = _drop;
                                SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name, false);
                                // Only the first match is updated, and the return also skips the
                                // append below.
                                return;
                            }
                        }
                    }
                }
            }

            // Reached when no group of the brush type holds this chip id, including when such a
            // group exists with other chips; a separate group is then appended rather than the
            // existing one being extended.
            PBBirthPatternGroup newGroup = new PBBirthPatternGroup();
            PBBirthPattern newPattern = new PBBirthPattern();
            PBChipInfo newChipInfo = new PBChipInfo
            {
                chip_id = EditorBrush.Current.Chip_Tool.chip_id,
                weight = (uint)_weight,
                grade = (uint)_grade
            };
            newPattern.link = _number;
            newPattern.max_drop = _drop;
            newPattern.chips.Add(newChipInfo);
            newGroup.birth_type = EditorBrush.Current.Chip_Tool.chip_type;
            newGroup.birth_pattern.Add(newPattern);
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.pattern_group.Add(newGroup);
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name, false);
        }

        private void OnCloseClick()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name, false);
        }

        private void InitCurLevelSet()
        {
            List<PBBirthPatternGroup> groups = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.pattern_group;
            // Unlike OnEnterClick, this loop does not stop at a match, so when several entries
            // match, the last one's values are shown. With no match the cached fields keep their
            // earlier values, which are 0 on first open.
            foreach (var item in groups)
            {
                if (item.birth_type == EditorBrush.Current.Chip_Tool.chip_type)
                {
                    foreach (var item_birth in item.birth_pattern)
                    {
                        foreach (var item_info in item_birth.chips)
                        {
                            if (item_info.chip_id == EditorBrush.Current.Chip_Tool.chip_id)
                            {
                                _weight = (int)item_info.weight;
                                _number = item_birth.link;
                                _grade = (int)item_info.grade;
                                _drop = item_birth.max_drop;
                            }
                        }
                    }
                }
            }
            _numberInput.text = _number.ToString();
            _weightInput.text = _weight.ToString();
            if(_gradeInput != null)
            {
                _gradeInput.text = _grade.ToString();
            }
            if (_percentText != null)
            {
                _percentText.text = string.Format("{0:0.00%}", GetChancePercent());
            }
            if (DropInput != null)
            {
                DropInput.text = _drop.ToString();
            }
        }

        /// <summary>
        /// The denominator is the field's weight plus every chip weight in the level's level_bp
        /// list, not the pattern groups edited above. For example, a field of 20 with level_bp
        /// weights 30 and 50 gives 20/100 = 0.2, shown as "20.00%" because the % format multiplies
        /// by 100.
        /// </summary>
        private float GetChancePercent()
        {
            uint currentWeight;
            if (!uint.TryParse(_weightInput.text, out currentWeight))
            {
                // An empty or invalid field counts as 0, so the label shows 0.00% instead of
                // failing.
                currentWeight = 0;
            }
            uint TotalWeight = currentWeight;
            List<PBChipInfo> chipInfos = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_bp.chips;
            foreach(var item in chipInfos)
            {
                TotalWeight += item.weight;
            }
            // This guards the division when the field and all level_bp weights are 0.
            if (TotalWeight == 0)
            {
                return 0f;
            }
            return currentWeight * 1.0f / TotalWeight * 1.0f;
        }
    }
}
