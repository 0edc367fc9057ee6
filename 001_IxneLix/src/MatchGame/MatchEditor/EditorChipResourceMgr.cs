/*
 * Builds and serves the level editor's per-chip visuals and editor-side chip settings. Init must
 * run first: it loads the editor and hero configs, then, for each chip from PBChipsManager,
 * requests one spine instance per grade resource path and stores the instances and the paths in
 * two dictionaries keyed by the same chip objects. CheckResLoadFinish reports false until every
 * stored instance has a SpineObj; the sprite and object lookups read those objects, while
 * GetGameObject requests a fresh instance from a stored path. Per-chip settings such as icon,
 * tooltip, sub-UI, sort order and flags come from linear scans of the editor config's chip list by
 * id, with a fallback value when no entry matches. The remaining lookups forward to
 * PBChipsManager.
 */
namespace MatchGame.MatchEditor
{
    using IxneLix.Common;
    using IxneLix.Common.Config;
    using IxneLix.Common.Game;
    using IxneLix.Common.Utility;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    public class EditorChipResourceMgr : SingletonBase<EditorChipResourceMgr>
    {
        /// <summary>
        /// Editor config that Init loads; every per-chip setting lookup scans its chips list and
        /// takes the first entry with a matching chip_id.
        /// </summary>
        public PBEditorConfig m_chip_editordefin;
        /// <summary>
        /// Hero config that Init loads; within this class, only GetEditorHeroIcon reads it.
        /// </summary>
        public PBHeroPowerConfig m_hero_define;
        /// <summary>
        /// Spine instances for each chip, one per grade, where index i is grade i; this map has the
        /// same keys as spine_data_Editor.
        /// </summary>
        public Dictionary<PBChip, List<SpineInstance>> chip_data_Editor;
        /// <summary>
        /// Resource paths for each chip, in the same order as the instances, so path i produced
        /// instance i of chip_data_Editor.
        /// </summary>
        public Dictionary<PBChip, List<string>> spine_data_Editor;

        /// <summary>
        /// Must run before any member that reads the dictionaries or configs; calling it again
        /// replaces both dictionaries, along with every instance reference they held.
        /// </summary>
        public void Init()
        {
            this.chip_data_Editor = new Dictionary<PBChip, List<SpineInstance>>();
            this.chip_data_Editor.Clear();
            this.spine_data_Editor = new Dictionary<PBChip, List<string>>();
            this.spine_data_Editor.Clear();
            this.m_chip_editordefin = AppFacade.Instance.gameConfigManager.GetXmlByName<PBEditorConfig>("editor_config");
            this.m_hero_define = AppFacade.Instance.gameConfigManager.GetXmlByName<PBHeroPowerConfig>("hero_config");
            List<PBChip> chips = SingletonBase<PBChipsManager>.GetInstance().GetChips();
            // Chip id 1 supplies the grade resources for every colour chip, so colour chips all
            // share those visuals and their own grade_resource lists are ignored.
            PBChip chipData = SingletonBase<PBChipsManager>.GetInstance().GetChipData(1);
            foreach (PBChip local2 in chips)
            {
                List<SpineInstance> list2 = new List<SpineInstance>();
                List<string> list3 = new List<string>();
                List<string> grade_resource = local2.grade_resource;
                if (local2.chip_type == EChipType.CT_Color)
                {
                    grade_resource = chipData.grade_resource;
                }
                foreach (string str in grade_resource)
                {
                    // Each instance is requested as ESpineType.Other on the ChessBoard layer; its
                    // SpineObj is what CheckResLoadFinish later tests for null.
                    SpineInstance item = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(str, ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
                    list2.Add(item);
                    list3.Add(str);
                }
                // Dictionary.Add throws ArgumentException if the same chip key appears twice in
                // the chip list.
                this.chip_data_Editor.Add(local2, list2);
                this.spine_data_Editor.Add(local2, list3);
            }
        }

        /// <summary>
        /// Returns false at the first instance whose SpineObj is still null. Only when all are set
        /// does it call ClearType for ESpineType.Other and return true, so every true result
        /// repeats that call. With no chips, it returns true at once.
        /// </summary>
        public bool CheckResLoadFinish()
        {
            foreach (List<SpineInstance> list in this.chip_data_Editor.Values)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].SpineObj == null)
                    {
                        return false;
                    }
                }
            }
            MonoBehaviourSingle<SpineManager>.GetInstance().ClearType(ESpineType.Other);
            return true;
        }

        /// <summary>
        /// The uint chip_id is compared with the int id after both are widened, so a negative id
        /// never matches. Returns the first matching chip's objects in grade order, or null rather
        /// than an empty list when no chip matches.
        /// </summary>
        public List<GameObject> GetChipResource(int id)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (PBChip local2 in this.chip_data_Editor.Keys)
            {
                if (local2.chip_id == id)
                {
                    List<SpineInstance> list2 = this.chip_data_Editor[local2];
                    for (int i = 0; i < list2.Count; i++)
                    {
                        list.Add(list2[i].SpineObj);
                    }
                    return list;
                }
            }
            return null;
        }

        /// <summary>
        /// Same result as the id overload, but it finds the chip by == against each key.
        /// </summary>
        public List<GameObject> GetChipResource(PBChip chip)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (PBChip local2 in this.chip_data_Editor.Keys)
            {
                if (local2 == chip)
                {
                    List<SpineInstance> list2 = this.chip_data_Editor[local2];
                    for (int i = 0; i < list2.Count; i++)
                    {
                        list.Add(list2[i].SpineObj);
                    }
                    return list;
                }
            }
            return null;
        }

        /// <summary>
        /// Requests a new instance from the stored path for the given grade rather than reusing the
        /// preloaded one. For example, grade 2 on a chip with three paths uses the third path.
        /// block_grade must lie within that chip's path list, or the indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SpineInstance GetGameObject(PBChip chip, int block_grade = 0)
        {
            SpineInstance spineInstance;
            foreach (PBChip local2 in this.spine_data_Editor.Keys)
            {
                if (local2 == chip)
                {
                    string path = this.spine_data_Editor[local2][block_grade];
                    spineInstance = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(path, ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
                    if (spineInstance != null)
                    {
                        return spineInstance;
                    }
                }
            }
            // Reached when no key matches or SpineManager returns null; chip must be non-null,
            // because the warning reads its fields.
            Debug.LogWarning($"GetGameObject: Type:{chip.chip_type} id:{chip.chip_id}");
            return null;
        }

        /// <summary>
        /// Returns null when PBChipsManager has no chip for the id.
        /// </summary>
        public PBChipProperties GetChipPropertiesById(uint p_chip_id)
        {
            PBChip chipData = SingletonBase<PBChipsManager>.GetInstance().GetChipData(p_chip_id);
            if (chipData != null)
            {
                return chipData.properties;
            }
            return null;
        }

        /// <summary>
        /// Reads PBChipsManager directly, not the dictionaries Init fills. It keeps chips whose
        /// properties exist and set block_move, in GetChips order, and returns an empty list, not
        /// null, when none do.
        /// </summary>
        public List<uint> GetBlockChipIds()
        {
            List<PBChip> chips = SingletonBase<PBChipsManager>.GetInstance().GetChips();
            return Enumerable.ToList<uint>(Enumerable.Select<PBChip, uint>(Enumerable.Where<PBChip>(chips, (Func<PBChip, bool>)(c => c.properties != null && c.properties.block_move)), (Func<PBChip, uint>)(c => c.chip_id)));
        }

        /// <summary>
        /// Order follows the dictionary's key enumeration; returns null instead of an empty array
        /// when no chip has the type.
        /// </summary>
        public uint[] GetChipIdByType(EChipType type)
        {
            List<uint> list = new List<uint>();
            foreach (PBChip local1 in this.chip_data_Editor.Keys)
            {
                if (local1.chip_type == type)
                {
                    list.Add(local1.chip_id);
                }
            }
            if (list.Count > 0)
            {
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Resolves one chip of the type through PBChipsManager and returns the shared menu icon
        /// for its id, or null when the config has no entry; the chip for that type must exist.
        /// </summary>
        public Sprite GetSpritesRes(EChipType type)
        {
            List<Sprite> list = new List<Sprite>();
            list.Clear();
            PBChip chipByType = this.GetChipByType(type);
            Sprite editorChipMenuIcon = this.GetEditorChipMenuIcon(chipByType.chip_id);
            if (editorChipMenuIcon != null)
            {
                return editorChipMenuIcon;
            }
            return null;
        }

        /// <summary>
        /// Returns the SpriteRenderer sprite of each preloaded instance in grade order, or null
        /// when the chip is not a key. Every SpineObj must be loaded and carry a SpriteRenderer, or
        /// the read throws.
        /// </summary>
        public Sprite[] GetSpritesRes(PBChip p_chip)
        {
            List<SpineInstance> list = new List<SpineInstance>();
            list.Clear();
            if (this.chip_data_Editor.TryGetValue(p_chip, out list))
            {
                List<Sprite> list2 = new List<Sprite>();
                foreach (SpineInstance instance in list)
                {
                    Sprite sprite = instance.SpineObj.GetComponent<SpriteRenderer>().sprite;
                    list2.Add(sprite);
                }
                return list2.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Uses the first CT_Portal key: grade 0 is the In visual and grade 1 the Out visual. A
        /// portal chip must exist, Out needs at least two grades, and type must be In or Out,
        /// because otherwise obj2 stays null when it is cloned.
        /// </summary>
        public GameObject GetPortalGameObjectRes(EPortalType type)
        {
            GameObject obj2 = null;
            PBChip chip = null;
            foreach (PBChip local2 in this.chip_data_Editor.Keys)
            {
                if (local2.chip_type == EChipType.CT_Portal)
                {
                    if (type == EPortalType.In)
                    {
                        obj2 = this.chip_data_Editor[local2][0].SpineObj;
                        chip = local2;
                        break;
                    }
                    if (type == EPortalType.Out)
                    {
                        obj2 = this.chip_data_Editor[local2][1].SpineObj;
                        chip = local2;
                        break;
                    }
                }
            }
            // Returns a clone, so the caller's copy can be changed or destroyed without touching
            // the preloaded object.
            GameObject obj3 = UnityEngine.Object.Instantiate<GameObject>(obj2);
            SpriteRenderer component = obj3.GetComponent<SpriteRenderer>();
            if (component != null)
            {
                // The sort order comes from the editor config's show_layer; GetOrderLayer gives -1
                // when the chip has no config entry.
                component.sortingOrder = SingletonBase<EditorChipResourceMgr>.GetInstance().GetOrderLayer(chip.chip_id);
            }
            return obj3;
        }

        /// <summary>
        /// Only the two birth point types are searched, and any other type returns null without
        /// scanning. Returns the first key of that type.
        /// </summary>
        public PBChip GetBrithPointChipByType(EChipType type)
        {
            if ((type == EChipType.CT_BirthPointWeight) || (type == EChipType.CT_BirthPointLoop))
            {
                foreach (PBChip local2 in this.chip_data_Editor.Keys)
                {
                    if (local2.chip_type == type)
                    {
                        return local2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the chip's group_index cast to int, with -1 meaning the manager has no chip for
        /// the id.
        /// </summary>
        public int GetLayerByID(uint p_id)
        {
            PBChip chipData = SingletonBase<PBChipsManager>.GetInstance().GetChipData(p_id);
            if (chipData != null)
            {
                return (int) chipData.group_index;
            }
            return -1;
        }

        /// <summary>
        /// Thin wrapper around PBChipsManager, returning null when it has no chip; the two type
        /// lookups below work the same way.
        /// </summary>
        public PBChip GetChipByID(uint p_id)
        {
            PBChip chipData = SingletonBase<PBChipsManager>.GetInstance().GetChipData(p_id);
            if (chipData != null)
            {
                return chipData;
            }
            return null;
        }

        public PBChip GetChipByType(EChipType p_type)
        {
            PBChip chipByType = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(p_type);
            if (chipByType != null)
            {
                return chipByType;
            }
            return null;
        }

        public List<PBChip> GetChipsByType(EChipType p_type)
        {
            List<PBChip> chipsByType = SingletonBase<PBChipsManager>.GetInstance().GetChipsByType(p_type);
            if (chipsByType != null)
            {
                return chipsByType;
            }
            return null;
        }

        /// <summary>
        /// Builds the path from the literal "icon", a slash and the entry's icon field. It returns
        /// the loaded asset itself, not a copy, unlike the EChipType overload.
        /// </summary>
        public Sprite GetEditorChipMenuIcon(uint chip_id)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (chip_id == editor_chip.chip_id)
                    {
                        return EditorLoader.Load<Sprite>($"{"icon"}/{editor_chip.icon}");
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The loop returns on its first pass without comparing anything, so the result is "icon/"
        /// plus name whenever the config lists at least one chip, and null when the list is empty.
        /// </summary>
        public Sprite GetEditorChipMenuIcon(string name)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    return EditorLoader.Load<Sprite>($"{"icon"}/{name}");
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves the chip through PBChipsManager, which must return one, then returns an
        /// instantiated copy of the icon, so edits to the copy leave the loaded asset untouched.
        /// </summary>
        public Sprite GetEditorChipMenuIcon(EChipType type)
        {
            PBChip chipByType = this.GetChipByType(type);
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (chipByType.chip_id == editor_chip.chip_id)
                    {
                        Sprite sprite = UnityEngine.Object.Instantiate<Sprite>(EditorLoader.Load<Sprite>($"{"icon"}/{editor_chip.icon}"));
                        return sprite;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the tip_info text of the first matching entry, or null; the lookups below scan
        /// the same way.
        /// </summary>
        public string GetEditorTipName(uint chip_id)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (chip_id == editor_chip.chip_id)
                    {
                        return editor_chip.tip_info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the entry's sub_ui string, or null when the chip has no config entry.
        /// </summary>
        public string GetEditorMenuUI(uint chip_id)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (chip_id == editor_chip.chip_id)
                    {
                        return editor_chip.sub_ui;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns show_layer, the sorting order used for chip clones; -1 means no entry.
        /// </summary>
        public int GetOrderLayer(uint chip_id)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (chip_id == editor_chip.chip_id)
                    {
                        return editor_chip.show_layer;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// A missing entry and an explicit false return the same value; the same holds for the next
        /// three flags.
        /// </summary>
        public bool IsBirthable(uint chip_id)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (chip_id == editor_chip.chip_id)
                    {
                        return editor_chip.birthable;
                    }
                }
            }
            return false;
        }

        public bool IsTargetable(uint chip_id)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (chip_id == editor_chip.chip_id)
                    {
                        return editor_chip.targetable;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the entry's target field, which is separate from the targetable field that
        /// IsTargetable reads.
        /// </summary>
        public bool IsAutoTarget(uint chip_id)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (chip_id == editor_chip.chip_id)
                    {
                        return editor_chip.target;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on hero_id in the hero config and returns an instantiated copy of that hero's
        /// icon, or null when no hero matches; p_hero must be non-null.
        /// </summary>
        public Sprite GetEditorHeroIcon(PBHero p_hero)
        {
            using (List<PBHero>.Enumerator enumerator = this.m_hero_define.heroes.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBHero hero = enumerator.Current;
                    if (hero.hero_id == p_hero.hero_id)
                    {
                        Sprite sprite = UnityEngine.Object.Instantiate<Sprite>(EditorLoader.Load<Sprite>($"{"icon"}/{hero.hero_icon}"));
                        return sprite;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the entry's copyable flag, or false when the chip has no config entry.
        /// </summary>
        public bool IsCopyable(uint chipID)
        {
            using (List<PBEditorChip>.Enumerator enumerator = this.m_chip_editordefin.chips.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PBEditorChip editor_chip = enumerator.Current;
                    if (editor_chip.chip_id == chipID)
                    {
                        return editor_chip.copyable;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Instantiates the camera prefab under CameraMgr's cameraPanel and forces unit local
        /// scale, whatever scale the prefab stores. Logs an error and returns null when the prefab
        /// does not load.
        /// </summary>
        public GameObject GetEditorCamera()
        {
            GameObject original = EditorLoader.Load("Extension/cameracontroller") as GameObject;
            if (original != null)
            {
                GameObject obj3 = UnityEngine.Object.Instantiate<GameObject>(original, SingletonBase<CameraMgr>.GetInstance().cameraPanel);
                obj3.transform.localScale = Vector3.one;
                return obj3;
            }
            Debug.LogError("Editor chip res mgr error:camera prefab not find");
            return null;
        }

        /// <summary>
        /// Maps the chip's grid enum to its footprint in cells, with x the first number and y the
        /// second; for example, e_2x3 gives (2, 3).
        /// </summary>
        public Vector2Int GetChipRect(PBChip chip)
        {
            Vector2Int one = Vector2Int.one;
            switch (chip.Echipgrid)
            {
                case PBChipGrid.e_1x2:
                    one.x = 1;
                    one.y = 2;
                    return one;

                case PBChipGrid.e_2x1:
                    one.x = 2;
                    one.y = 1;
                    return one;

                case PBChipGrid.e_2x3:
                    one.x = 2;
                    one.y = 3;
                    return one;

                case PBChipGrid.e_3x2:
                    one.x = 3;
                    one.y = 2;
                    return one;

                case PBChipGrid.e_3x3:
                    one.x = 3;
                    one.y = 3;
                    return one;

                case PBChipGrid.e_1x1:
                    return one;
            }
            // Any grid value not listed falls back to 1x1, the same as e_1x1.
            return one;
        }
    }
}
