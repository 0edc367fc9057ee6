/*
 * Holds the UI elements of one hero entry: a parent object, three images, two texts and a toggle,
 * all passed in through the constructor. The setters only swap sprites, which they fetch from
 * EditorChipResourceMgr. The texts and the toggle are only stored here.
 */
using UnityEngine.UI;
using IxneLix.Common.Utility;
using Object = UnityEngine.Object;
using IxneLix.Common.Config;
using MatchGame;
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;
using IxneLix.Common.ClientEvents;


namespace MatchGame.MatchEditor
{
    public class HeroHeadInfo
    {
        public GameObject parentOBJ;
        public Image head;
        public Image chip;
        public Image skill;
        public Text chip_num;
        public Text skill_num;       
        public Toggle best;

        public HeroHeadInfo(GameObject Parent, Image phead, Image pchip, Image pskill, Text pchipnum, Text pskillnum, Toggle pbest)
        {
            parentOBJ = Parent;
            head = phead;
            chip = pchip;
            skill = pskill;
            chip_num = pchipnum;
            skill_num = pskillnum;
            best = pbest;           
        }

        public void SetHead(PBHero Hero)
        {
            head.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorHeroIcon(Hero);
        }

        public void SetChip(UInt32 id)
        {
            chip.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(id);
        }

        public void SetSkill(UInt32 id)
        {
            // The skill icon is looked up with the same chip menu icon method as SetChip, so the
            // id is treated as a chip id.
            skill.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(id);
        }
    }
}
