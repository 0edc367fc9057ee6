/*
 * Provides the level editor's hero setup panel, which edits the hero list of the current level in
 * place. m_heroData is the same list object as CurrentLevel.level_heros, so every change is made
 * directly to the level data. Each hero row is a toggle in _heroBtns with a matching HeroHeadInfo
 * in _headInfos. The three lists share the same index. Selecting a row loads that hero into the
 * shared hero, chip and skill toggle grids and the two number fields. Changes in those controls
 * are then written back to the hero at m_selectIndex and shown on its row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common;

namespace MatchGame.MatchEditor
{
    public class EditorUIHeroSetPanel : UIBase
    {
        /// <summary>
        /// Toggle grids built once in InitEditorDate. Each list is index-aligned with its
        /// definition list: heroes, init_chip_id and final_chip_id in that order.
        /// </summary>
        Button _enterBtn;
        Button _closeBtn;
        List<Toggle> _init_chips = new List<Toggle>();
        List<Toggle> _init_skills = new List<Toggle>();
        List<Toggle> _init_heros = new List<Toggle>();
        List<Toggle> _init_best = new List<Toggle>();

        InputField _chip_num;
        InputField _skill_num;

        /// <summary>
        /// Row toggles and their head views. These share indices with m_heroData, and RemoveHero
        /// trims all three from the end together.
        /// </summary>
        List<Toggle> _heroBtns = new List<Toggle>();
        List<HeroHeadInfo> _headInfos = new List<HeroHeadInfo>();
        Toggle _heroBtn_template;
        Button _add_HeroBtn;
        Button _del_HeroBtn;
        Toggle _hero_template;
        Toggle _chip_template;
        Toggle _skill_template;

        PBHero m_curSelectHero;
        List<PBHero> m_heroData = new List<PBHero>();
        int m_selectIndex;
        int m_bestSelectIndex;

        /// <summary>
        /// Every lookup path must exist under this panel, or Find returns null and the following
        /// GetComponent call throws. The templates are copied later, so they must be cached before
        /// InitEditorDate runs.
        /// </summary>
        void Start()
        {
            _closeBtn = transform.Find("setting_bg/close").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnCloseClick);
            _chip_num = transform.Find("setting_bg/bg/chips/InputField").GetComponent<InputField>();
            _skill_num = transform.Find("setting_bg/bg/skills/InputField").GetComponent<InputField>();
            // Both fields share OnInputEnd; the flag picks which amount is written.
            _chip_num.onEndEdit.AddListener((a) => { OnInputEnd(true); });
            _skill_num.onEndEdit.AddListener((a) => { OnInputEnd(false); });
            _heroBtn_template = transform.Find("heros/content/hero_template").GetComponent<Toggle>();
            _add_HeroBtn = transform.Find("heros/content/btns/add_btn").GetComponent<Button>();
            _del_HeroBtn = transform.Find("heros/content/btns/del_btn").GetComponent<Button>();
            _add_HeroBtn.onClick.AddListener(AddHero);
            _del_HeroBtn.onClick.AddListener(RemoveHero);
            _hero_template = transform.Find("setting_bg/bg/heros/Scroll_View/Viewport/Content/hero_template").GetComponent<Toggle>();
            _chip_template = transform.Find("setting_bg/bg/chips/Scroll_View/Viewport/Content/chip_template").GetComponent<Toggle>();
            _skill_template = transform.Find("setting_bg/bg/skills/Scroll_View/Viewport/Content/skill_template").GetComponent<Toggle>();
            InitEditorDate();
        }

        /// <summary>
        /// Builds one toggle per defined hero, start chip and final chip. It then binds the level's
        /// hero list and creates a row for each non-null entry. The selection handlers called
        /// inside the loops return at their guard, because m_heroData is still the empty list from
        /// its initializer at that point.
        /// </summary>
        void InitEditorDate()
        {
            foreach (PBHero m_hero in SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes)
            {
                Toggle m_hero_obj = Instantiate<Toggle>(_hero_template, _hero_template.transform.parent).GetComponent<Toggle>();
                m_hero_obj.gameObject.SetActive(true);
                Image m_hero_icon = m_hero_obj.transform.Find("Background").GetComponent<Image>();
                m_hero_icon.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorHeroIcon(m_hero);
                m_hero_obj.isOn = false;
                _init_heros.Add(m_hero_obj);
                m_hero_obj.onValueChanged.AddListener((a) => { OnHeroSelectChange(); });
                OnHeroSelectChange();
            }

            foreach (uint id in SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id)
            {
                Toggle chipToggle = Instantiate<Toggle>(_chip_template, _chip_template.transform.parent).GetComponent<Toggle>();
                chipToggle.gameObject.SetActive(true);
                Image chipIcon = chipToggle.transform.Find("Background").GetComponent<Image>();
                chipIcon.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(id);
                chipToggle.isOn = false;
                _init_chips.Add(chipToggle);
                chipToggle.onValueChanged.AddListener((a) => { OnChipSelectChange(); });
                OnChipSelectChange();
            }

            foreach (uint id in SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id)
            {
                Toggle skillToggle = Instantiate<Toggle>(_skill_template, _skill_template.transform.parent).GetComponent<Toggle>();
                skillToggle.gameObject.SetActive(true);
                Image skillIcon = skillToggle.transform.Find("Background").GetComponent<Image>();
                skillIcon.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(id);
                skillToggle.isOn = false;
                _init_skills.Add(skillToggle);
                skillToggle.onValueChanged.AddListener((a) => { OnSkillSelelctChange(); });
                OnSkillSelelctChange();
            }

            // A level without heroes gets an empty list. The panel can then add to it and the
            // level keeps the new entries.
            if (SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_heros == null)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_heros = new List<PBHero>();
            }
            // This is a reference copy, so adds and removes below change CurrentLevel.level_heros
            // itself.
            m_heroData = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_heros;

            for (int i = 0; i < m_heroData.Count; i++)
            {
                PBHero data = m_heroData[i];
                if (data != null)
                {
                    CreatHero(data);
                }

            }
        }

        /// <summary>
        /// Creates a hero with fixed defaults: the hero, start chip and final chip at index 1 of
        /// their definition lists, and amounts of 2. The definition lists therefore need at least
        /// two entries.
        /// </summary>
        void AddHero()
        {
            // The panel caps a level at three heroes; further clicks do nothing.
            if (m_heroData.Count >= 3)
            {
                return;
            }

            PBHero m_addHero = new PBHero();
            m_addHero.hero_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes[1].hero_id;
            m_addHero.best = false;
            PBHeroSkill m_addSkill = new PBHeroSkill();
            m_addHero.skill = m_addSkill;
            m_addHero.skill.init_item = new PBItemChip();
            m_addHero.skill.create_item = new PBItemChip();
            m_addHero.skill.init_item.chip_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id[1];
            m_addHero.skill.init_item.number = 2;
            m_addHero.skill.create_item.chip_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id[1];
            m_addHero.skill.create_item.number = 2;

            CreatHero(m_addHero);
        }

        /// <summary>
        /// Removes only the last hero, never the selected one. The index is read before m_heroData
        /// shrinks, because the other two lists are addressed through that same count.
        /// </summary>
        void RemoveHero()
        {
            if (m_heroData == null || m_heroData.Count < 1)
            {
                return;
            }
            PBHero m_canceHero = m_heroData[m_heroData.Count - 1];
            HeroHeadInfo m_cacelData = _headInfos[m_heroData.Count - 1];
            _headInfos.Remove(m_cacelData);
            DestroyImmediate(m_cacelData.parentOBJ);
            _heroBtns.Remove(_heroBtns[m_heroData.Count - 1]);
            m_heroData.Remove(m_canceHero);
            // This keeps the selection within range. For example, with 3 heroes and index 2
            // selected, removing one leaves Count 2, so the index becomes 1. With none left, it
            // becomes 0.
            if (m_selectIndex >= m_heroData.Count)
            {
                m_selectIndex = Math.Max(0, m_heroData.Count - 1);
            }
        }

        /// <summary>
        /// Runs when a row toggle changes and does work only when the row turns on. It finds the
        /// row's index and fills the number fields from that hero. It then turns on the grid
        /// toggles whose definition matches the hero's ids. Turning a toggle on fires its listener
        /// when the value changes, so the Select handlers write the same ids straight back.
        /// </summary>
        void LevelSelectChange(Toggle p_toggle)
        {

            if (p_toggle.isOn)
            {
                for (int i = 0; i < _heroBtns.Count; i++)
                {
                    if (_heroBtns[i] == p_toggle)
                    {
                        m_selectIndex = i;
                        _chip_num.text = m_heroData[m_selectIndex].skill.init_item.number.ToString();
                        _skill_num.text = m_heroData[m_selectIndex].skill.create_item.number.ToString();

                        for (int j = 0; j < SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes.Count; j++)
                        {
                            if (m_heroData[m_selectIndex].hero_id == SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes[j].hero_id)
                            {
                                _init_heros[j].isOn = true;
                                break;
                            }
                        }

                        for (int a = 0; a < SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id.Count; a++)
                        {
                            if (m_heroData[m_selectIndex].skill.init_item.chip_id == SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id[a])
                            {
                                _init_chips[a].isOn = true;
                                break;
                            }
                        }
                        for (int z = 0; z < SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id.Count; z++)
                        {
                            if (m_heroData[m_selectIndex].skill.create_item.chip_id == SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id[z])
                            {
                                _init_skills[z].isOn = true;
                                break;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Copies the hero id of the grid toggle that is on into the selected hero and redraws its
        /// head. If more than one toggle is on, the last one in list order wins.
        /// </summary>
        void OnHeroSelectChange()
        {
            if (m_heroData.Count < 1 || m_heroData[m_selectIndex] == null)
            {
                return;
            }

            for (int i = 0; i < _init_heros.Count; i++)
            {
                if (_init_heros[i].isOn)
                {
                    m_heroData[m_selectIndex].hero_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes[i].hero_id;
                    _headInfos[m_selectIndex].SetHead(m_heroData[m_selectIndex]);
                }
            }
        }

        /// <summary>
        /// Works like OnHeroSelectChange, but sets the start chip id from init_chip_id and updates
        /// the row's chip icon.
        /// </summary>
        void OnChipSelectChange()
        {
            if (m_heroData.Count < 1 || m_heroData[m_selectIndex] == null)
            {
                return;
            }

            for (int i = 0; i < _init_chips.Count; i++)
            {
                if (_init_chips[i].isOn)
                {
                    m_heroData[m_selectIndex].skill.init_item.chip_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id[i];
                    _headInfos[m_selectIndex].SetChip(m_heroData[m_selectIndex].skill.init_item.chip_id);
                }
            }
        }

        /// <summary>
        /// Works like OnHeroSelectChange, but sets the final chip id from final_chip_id and updates
        /// the row's skill icon.
        /// </summary>
        void OnSkillSelelctChange()
        {
            if (m_heroData.Count < 1 || m_heroData[m_selectIndex] == null)
            {
                return;
            }
            for (int i = 0; i < _init_skills.Count; i++)
            {
                if (_init_skills[i].isOn)
                {
                    m_heroData[m_selectIndex].skill.create_item.chip_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id[i];
                    _headInfos[m_selectIndex].SetSkill(m_heroData[m_selectIndex].skill.create_item.chip_id);
                }
            }
        }

        /// <summary>
        /// The argument is ignored. Every existing row's best toggle is copied onto the hero at the
        /// same index, so the whole list is synced on each change.
        /// </summary>
        void OnBestChanged(bool best)
        {
            for (int i = 0; i < _headInfos.Count; i++)
            {
                if (_headInfos[i].best.isOn)
                {
                    m_heroData[i].best = true;
                }
                else
                {
                    m_heroData[i].best = false;
                }
            }
        }

        /// <summary>
        /// Writes the typed amount to the selected hero. Text that is not an integer leaves the
        /// data unchanged. For valid input such as "5", the value becomes 5 and the row label shows
        /// the same text.
        /// </summary>
        void OnInputEnd(bool ischip)
        {
            int number;
            if (m_heroData.Count < 1 || m_selectIndex >= m_heroData.Count)
            {
                return;
            }
            if (ischip == true)
            {
                if (!int.TryParse(_chip_num.text, out number))
                {
                    return;
                }
                m_heroData[m_selectIndex].skill.init_item.number = number;
                _headInfos[m_selectIndex].chip_num.text = _chip_num.text;
            }
            else
            {
                if (!int.TryParse(_skill_num.text, out number))
                {
                    return;
                }
                m_heroData[m_selectIndex].skill.create_item.number = number;
                _headInfos[m_selectIndex].skill_num.text = _skill_num.text;
            }
        }

        /// <summary>
        /// Adds the hero to the list if it is not already there, since rows for existing level data
        /// reuse their own entries. It then clones a row, fills its head view and makes it the
        /// selected row.
        /// </summary>
        void CreatHero(PBHero hero)
        {
            if (!m_heroData.Contains(hero))
            {
                m_heroData.Add(hero);
            }
            Toggle t_btn = Instantiate<Toggle>(_heroBtn_template, _heroBtn_template.transform.parent);
            t_btn.gameObject.SetActive(true);
            Toggle t_btnBest = t_btn.transform.Find("Background/head/has/Toggle").GetComponent<Toggle>();
            Image t_btnHead = t_btn.transform.Find("Background/head/has").GetComponent<Image>();
            Image t_btnChip = t_btn.transform.Find("Background/head/has/chip").GetComponent<Image>();
            Text t_btn_chip_num = t_btn.transform.Find("Background/head/has/chip/Text").GetComponent<Text>();
            Image t_btnSkill = t_btn.transform.Find("Background/head/has/skill").GetComponent<Image>();
            Text t_btn_skill_num = t_btn.transform.Find("Background/head/has/skill/Text").GetComponent<Text>();

            HeroHeadInfo t_headInfo = new HeroHeadInfo(t_btn.gameObject, t_btnHead, t_btnChip,
            t_btnSkill, t_btn_chip_num, t_btn_skill_num, t_btnBest);

            t_headInfo.head.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorHeroIcon(hero);
            t_headInfo.chip.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(hero.skill.init_item.chip_id);
            t_headInfo.skill.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(hero.skill.create_item.chip_id);
            t_headInfo.chip_num.text = hero.skill.init_item.number.ToString();
            t_headInfo.skill_num.text = hero.skill.create_item.number.ToString();
            // The listener is attached before isOn is set, so a change fires OnBestChanged. The
            // head is not yet in _headInfos at that moment, so only earlier rows are synced.
            t_headInfo.best.onValueChanged.AddListener(OnBestChanged);
            t_headInfo.best.isOn = hero.best;
            OnBestChanged(true);
            _headInfos.Add(t_headInfo);
            t_btn.transform.Find("Background/head").gameObject.SetActive(true);

            // Clears every other row so that only the new row is marked selected.
            foreach (Toggle data in _heroBtns)
            {
                data.isOn = false;
            }
            t_btn.isOn = true;
            _heroBtns.Add(t_btn);
            // The listener is added after isOn was already set to true, so the load is triggered
            // by hand on the next line.
            t_btn.onValueChanged.AddListener((a) => { LevelSelectChange(t_btn); });
            LevelSelectChange(t_btn);
            // Keeps the add/delete button group after the newly cloned row in the layout.
            _add_HeroBtn.transform.parent.GetComponent<RectTransform>().SetAsLastSibling();
        }

        /// <summary>
        /// Hides the panel through the UI manager. All edits are already in the level data, so
        /// nothing is saved here.
        /// </summary>
        void OnCloseClick()
        {
            List<PBHero> m_herodata = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_heros;
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIHeroSettingPanel", false, false);
        }
    }
}
