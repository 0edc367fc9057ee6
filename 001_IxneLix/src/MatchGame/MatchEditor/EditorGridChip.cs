/*
 * Draws one placed tile in the editor grid. Start finds the SpineInstance and sets its sorting
 * order from the tile id. It then builds two TextMesh labels: a blue grade label at the upper left
 * and a white index label centred at the bottom. Next it applies the tile's skin, adds a marker
 * sprite on non-filling blocks, and finally applies the multi-cell skin and offset. SetLevel and
 * SetIndex can arrive before Start has run, so they start coroutines that poll once per frame
 * until spine_instance or the label exists. ConveyorBelt swaps the skin and turns the whole tile
 * to face a side.
 */
using System.Collections;
using IxneLix.Common.Config;
using IxneLix.Common;
using UnityEngine;
using UnityEngine.UI;
namespace MatchGame.MatchEditor
{
    public class EditorGridChip : MonoBehaviour
    {
        /// <summary>
        /// Tile data this view draws. It must be assigned before Start, because Start, InitSkin and
        /// SetOffset read it without a null check; only MultiGrid checks it.
        /// </summary>
        public PBChip chip;
        public SpineInstance spine_instance;
        /// <summary>
        /// Holds the last value given to SetIndex, or the raw level given to SetLevel for the
        /// path-like types.
        /// </summary>
        public int brithpoint_indx;
        SpriteRenderer render;
        TextMesh m_gradeText;
        TextMesh m_indexText;
        Sprite[] sprites;
        void Start()
        {
            spine_instance = GetComponent<SpineInstance>();
            spine_instance.SetScale(Vector3.one);
            // The labels draw at this order plus 80 and the block marker at plus 70, so both stay
            // above the skeleton.
            var orderLayer = SingletonBase<EditorChipResourceMgr>.GetInstance().GetOrderLayer(chip.chip_id);
            Shader shader = Shader.Find("Custom/WorldClip/Text");
            var rendererseparator = spine_instance.GetComponentInChildren<Spine.Unity.Modules.SkeletonRenderSeparator>();
            if (rendererseparator != null)
                rendererseparator.enabled = false;
            spine_instance.SetOrder(orderLayer);

            // Adding TextMesh also brings a MeshRenderer, and its material shader is then replaced
            // with the world-clip text shader found above.
            m_gradeText = new GameObject("gradeText", new System.Type[] { typeof(TextMesh) }).GetComponent<TextMesh>();
            var mesh = m_gradeText.GetComponent<MeshRenderer>();
            mesh.sortingOrder = orderLayer + 80;
            mesh.material.shader = shader;
            m_gradeText.transform.SetParent(transform);
            m_gradeText.transform.localPosition = Vector3.zero;
            m_gradeText.transform.localEulerAngles = Vector3.zero;
            // An offsetZ of -10 shifts the drawn text 10 units along z from the tile's own
            // position.
            m_gradeText.offsetZ = -10;
            m_gradeText.text = string.Empty;
            m_gradeText.characterSize = 0.1f;
            m_gradeText.fontSize = 40;
            m_gradeText.color = Color.blue;
            m_gradeText.anchor = TextAnchor.UpperLeft;

            m_indexText = new GameObject("numText", new System.Type[] { typeof(TextMesh) }).GetComponent<TextMesh>();
            mesh = m_indexText.GetComponent<MeshRenderer>();
            mesh.sortingOrder = orderLayer + 80;
            mesh.material.shader = shader;
            m_indexText.transform.SetParent(transform);
            m_indexText.transform.localPosition = Vector3.zero;
            m_indexText.transform.localEulerAngles = Vector3.zero;
            m_indexText.offsetZ = -10;
            m_indexText.text = string.Empty;
            m_indexText.characterSize = 0.1f;
            m_indexText.fontSize = 40;
            m_indexText.color = Color.white;
            m_indexText.anchor = TextAnchor.LowerCenter;

            // InitSkin must run after the labels are created, because it may write "1" into
            // m_gradeText.
            InitSkin();
            PBChipProperties chip_properties = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipPropertiesById(chip.chip_id);
            // The marker appears only when the tile's properties exist, say block type, and turn
            // off auto filling; if no properties are found, no marker is added.
            if (chip_properties != null && !chip_properties.auto_filling && chip_properties.chip_type == EChipType.CT_Block)
            {
                // The "forbiden" menu icon is drawn at 0.8 of the tile's size, on the tile's layer
                // so the same cameras render it.
                var newsprite = new GameObject("sp").AddComponent<SpriteRenderer>();
                newsprite.transform.parent = transform;
                newsprite.transform.localPosition = Vector3.zero;
                newsprite.transform.localScale = Vector3.one * 0.8f;
                newsprite.sortingOrder = orderLayer + 70;
                newsprite.gameObject.layer = this.gameObject.layer;
                newsprite.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon("forbiden");
            }
            // This runs last so a multi-cell skin replaces the one InitSkin chose and the offset
            // is applied.
            MultiGrid();
        }
        /// <summary>
        /// Negative levels are ignored. Ordinary types go through SetSprite, which is 1-based:
        /// p_level 0 gives skin chip_level_1 (only when chip.skin is empty) and label "1". The
        /// carpet, gnome, conveyor and fox-path types keep their skin, and the label shows p_level
        /// unchanged, so 0 stays "0".
        /// </summary>
        public void SetLevel(int p_level, bool is_lastSprite = false)
        {
            if (p_level < 0) return;
            if (is_lastSprite)
            {
                UnityEngine.Debug.Log("111");
            }
            else
            {
                if (chip.chip_type != EChipType.CT_RedCarpetEnd &&
                chip.chip_type != EChipType.CT_RedCarpet && chip.chip_type != EChipType.CT_RedCarpetPath && chip.chip_type != EChipType.CT_Gnomes
                    && chip.chip_type != EChipType.CT_ConveyorBelt && chip.chip_type != EChipType.CT_FoxPath)
                {
                    StartCoroutine(SetSprite(p_level, is_lastSprite));
                }
                else
                {
                    brithpoint_indx = p_level;
                    StartCoroutine(SetGradeText(p_level));
                }
            }
        }
        /// <summary>
        /// Stores the index and writes it to the bottom label once Start has created that label.
        /// </summary>
        public void SetIndex(int index)
        {
            brithpoint_indx = index;
            StartCoroutine(SetIndexText(index));
        }
        /// <summary>
        /// Waits until Start has filled spine_instance. It then increments level to make it
        /// 1-based, picks the matching skin unless the tile has its own skin, and resets the
        /// skeleton so its slots show the new skin's attachments.
        /// </summary>
        private IEnumerator SetSprite(int level, bool is_lastSprite)
        {
            while (null == spine_instance)
            {
                yield return 0;
            }
            if (is_lastSprite)
            {
                // This path sets skin chip_level_end and leaves level unincremented for the label.
                var tmp = spine_instance.SetSkin("chip_level_end");
            }
            else
            {
                level++;
                if (string.IsNullOrEmpty(chip.skin))
                {
                    var n = string.Format("chip_level_{0}", level);
                    var r = spine_instance.SetSkin(n);
                    if (!r)
                        UnityEngine.Debug.LogError("editorgridchip level res is null");
                }
                int index = (int)chip.block_grade;
                if (EChipType.CT_Mailbox == this.chip.chip_type)
                    --index;
            }
            spine_instance.SpineAnimation.Skeleton.SetToSetupPose();
            // Finishes only once the grade label has been written.
            yield return StartCoroutine(SetGradeText(level));
        }

        /// <summary>
        /// Polls each frame until Start has created the label.
        /// </summary>
        private IEnumerator SetGradeText(int level)
        {
            while (null == m_gradeText)
            {
                yield return 0;
            }
            m_gradeText.text = level.ToString();
        }

        private IEnumerator SetIndexText(int level)
        {
            while (null == m_indexText)
            {
                yield return 0;
            }
            m_indexText.text = level.ToString();
        }


        /// <summary>
        /// Needs spine_instance, so it must be called after Start. The rotation is absolute in
        /// world space: None 0, Top 90, Right -90, Left 180. Any other side value leaves the
        /// rotation as it was.
        /// </summary>
        public void ConveyorBelt(string name, ESide side = ESide.Side_None)
        {

            spine_instance.SetSkin(name);


            if (side == ESide.Side_None)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            if (side == ESide.Side_Top)
            {
                transform.eulerAngles = new Vector3(0, 0, 90);
            }
            if (side == ESide.Side_Right)
            {
                transform.eulerAngles = new Vector3(0, 0, -90);
            }
            if (side == ESide.Side_Left)
            {
                transform.eulerAngles = new Vector3(0, 0, 180);
            }

        }

        /// <summary>
        /// 设置多格子
        /// </summary>
        public void MultiGrid()
        {
            // The skin name is an optional "letter" prefix followed by the grid size. A letter
            // tile at e_2x1 gets "letter2*1", and a letter tile at 1x1 gets just "letter". A
            // non-letter 1x1 tile keeps its current skin.
            if (chip == null)
                return;
            string grid_name = string.Empty;
            string letter_grid_name = string.Empty;
            if (chip.chip_type == EChipType.CT_Letter)
            {
                letter_grid_name = "letter";
            }
            switch (chip.Echipgrid)
            {
                case PBChipGrid.e_1x2:
                    {
                        grid_name = "1*2";
                        break;
                    }
                case PBChipGrid.e_2x1:
                    {
                        grid_name = "2*1";
                        break;
                    }
                case PBChipGrid.e_2x3:
                    {
                        grid_name = "2*3";
                        break;
                    }
                case PBChipGrid.e_3x2:
                    {
                        grid_name = "3*2";
                        break;
                    }
                case PBChipGrid.e_3x3:
                    {
                        grid_name = "3*3";
                        break;
                    }
            }
            if (!string.IsNullOrEmpty(grid_name) || !string.IsNullOrEmpty(letter_grid_name))
            {
                var r = string.Format("{0}{1}", letter_grid_name, grid_name);
                spine_instance.SetSkin(r);
            }
            // Always runs, even when the skin was not changed, so the local position is reset each
            // time.
            SetOffset();
        }

        /// <summary>
        /// 设置偏移
        /// </summary>
        public void SetOffset()
        {
            // Overwrites localPosition entirely. For example, e_2x3 gives (0.5, 1, 0) × 1.2 =
            // (0.6, 1.2, 0), and any unlisted size such as 1x1 gives zero.
            Vector3 offset = Vector3.zero;
            switch (chip.Echipgrid)
            {
                case PBChipGrid.e_1x2:
                    {
                        offset = new Vector3(0, 0.5f, 0);
                        break;
                    }
                case PBChipGrid.e_2x1:
                    {
                        offset = new Vector3(0.5f, 0, 0);
                        break;
                    }
                case PBChipGrid.e_2x3:
                    {
                        offset = new Vector3(0.5f, 1, 0);
                        break;
                    }
                case PBChipGrid.e_3x2:
                    {
                        offset = new Vector3(1, 0.5f, 0);
                        break;
                    }
                case PBChipGrid.e_3x3:
                    {
                        offset = new Vector3(1, 1, 0);
                        break;
                    }
            }
            transform.localPosition = offset * 1.2f;
        }
        /// <summary>
        /// Picks a skin in this order: the tile's own skin; else chip_level_1 with grade label "1"
        /// when grade is above 1 or the type is red carpet path; else "foam" for foam tiles; else
        /// the skeleton's current skin. It needs m_gradeText to exist already.
        /// </summary>
        public void InitSkin()
        {
            if (!string.IsNullOrEmpty(chip.skin))
                spine_instance.SetSkin(chip.skin);
            else if ((chip.block_grade > 1) || (chip.chip_type == EChipType.CT_RedCarpetPath))
            {
                m_gradeText.text = "1";
                var n = string.Format("chip_level_{0}", 1);
                spine_instance.SetSkin(n);
            }
            else if (chip.chip_type == EChipType.CT_Foam)
            {
                spine_instance.SetSkin("foam");
            }
            spine_instance.SpineAnimation.Skeleton.SetToSetupPose();
        }
    }
}
