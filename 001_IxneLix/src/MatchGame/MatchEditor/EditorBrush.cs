/*
 * Base class for level-editor brushes, plus a static registry that maps each chip type to one
 * shared brush instance. Selected switches the active brush: it lets the old brush clean up
 * through OnUnSelected, looks up the new one by the chip's type, hands it the chip and icon, calls
 * OnSelected and raises OnBrushChange with the old and new brush. Grid input is then routed into
 * Current through MouseDown, MouseUpdate and MouseUp, and DrawArea draws the brush footprint under
 * the pointer. Because the instances are created once in the static constructor, any fields a
 * brush keeps survive from one selection to the next.
 */
using System.Diagnostics;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using UnityEngine;
using UnityEngine.UI;


namespace MatchGame.MatchEditor
{
    /// <summary>
    /// Subclasses implement the three mouse callbacks and may override the selection hooks; x and y
    /// are grid cell indices and the Vector2 is the pointer position.
    /// </summary>
    public abstract class EditorBrush
    {
        /// <summary>
        /// Holds one brush per chip type and is filled once by the static constructor; several chip
        /// types share a class, but each gets its own instance.
        /// </summary>
        private static Dictionary<EChipType, EditorBrush> m_brushes;

        /// <summary>
        /// Key under which this instance is stored in m_brushes; it is set right after
        /// construction.
        /// </summary>
        public EChipType BrushType;

        /// <summary>
        /// Raised with (previous, new) on each change; the new brush is null after ClearSelect.
        /// </summary>
        public static event DelegateOnBrushChange OnBrushChange;
        public static void Selected(EChipType type, PBChip chipTool, Image icon)
        {
            // Captured before OnUnSelected so listeners receive the brush that was active, which
            // is null on the first selection.
            EditorBrush previous = Current;
            if (Current != null)
            {
                Current.OnUnSelected();
            }
            // Selecting the mailbox also opens UIMailBoxPanel, and EditorBrusBlock.OnUnSelected
            // hides the panel again when the mailbox brush is left.
            if (chipTool.chip_type == EChipType.CT_Mailbox)
            {
                UnityEngine.Debug.Log($"selected mailbox");
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIMailBoxPanel");
            }
            // The brush is chosen by chipTool.chip_type, not by the type argument. A chip type
            // missing from m_brushes makes the dictionary indexer throw KeyNotFoundException, and
            // by then the old brush has already been unselected.
            int typeKey = (int)chipTool.chip_type;
            Current = EditorBrush.m_brushes[(EChipType)typeKey];
            // Chip_Tool and brush_icon are set before OnSelected because subclasses such as
            // EditorBrushArea copy Chip_Tool into their own field there.
            Current.Chip_Tool = chipTool;
            Current.brush_icon = icon;
            Current.OnSelected();
            if (null != EditorBrush.OnBrushChange)
            {
                EditorBrush.OnBrushChange.Invoke(previous, Current);
            }
        }
        /// <summary>
        /// Deselects without choosing a new brush; it does nothing when no brush is active, so
        /// listeners hear only about real changes.
        /// </summary>
        public static void ClearSelect()
        {
            if (Current != null)
            {
                EditorBrush current = Current;
                Current.OnUnSelected();
                Current = null;
                if (null != EditorBrush.OnBrushChange)
                {
                    EditorBrush.OnBrushChange.Invoke(current, null);
                }
            }
        }
        /// <summary>
        /// The active brush, or null before the first selection and after ClearSelect.
        /// </summary>
        public static EditorBrush Current { get; private set; }
        public PBChip Chip_Tool { get; set; }
        public Image brush_icon { get; set; }
        public bool Valid { get; set; }
        /// <summary>
        /// Builds the registry. Dictionary.Add throws ArgumentException on a repeated key, so each
        /// chip type may be listed only once. A chip type that is not added here cannot be
        /// selected, because Selected would throw for it.
        /// </summary>
        static EditorBrush()
        {
            EditorBrush.m_brushes = new Dictionary<EChipType, EditorBrush>();

            EditorBrush brushColor = new EditorBrushColor();
            brushColor.BrushType = EChipType.CT_Color;
            EditorBrush.m_brushes.Add(brushColor.BrushType, brushColor);

            EditorBrush brushPortal = new Editor_BrushPortal();
            brushPortal.BrushType = EChipType.CT_Portal;
            EditorBrush.m_brushes.Add(brushPortal.BrushType, brushPortal);

            EditorBrush brushWall = new Editor_BrushWall();
            brushWall.BrushType = EChipType.CT_Wall;
            EditorBrush.m_brushes.Add(brushWall.BrushType, brushWall);

            EditorBrush brushArea = new EditorBrushArea();
            brushArea.BrushType = EChipType.CT_Area;
            EditorBrush.m_brushes.Add(brushArea.BrushType, brushArea);

            EditorBrush brushGravity = new Editor_BrusGravity();
            brushGravity.BrushType = EChipType.CT_Gravity;
            EditorBrush.m_brushes.Add(brushGravity.BrushType, brushGravity);

            EditorBrush brushCamera = new EditorBrushCamera();
            brushCamera.BrushType = EChipType.CT_Camera;
            EditorBrush.m_brushes.Add(brushCamera.BrushType, brushCamera);

            EditorBrush brushCell = new EditorBrushCell();
            brushCell.BrushType = EChipType.CT_Background;
            EditorBrush.m_brushes.Add(brushCell.BrushType, brushCell);

            EditorBrush brushBomb = new EditorBrushBomb();
            brushBomb.BrushType = EChipType.CT_Bonus;
            EditorBrush.m_brushes.Add(brushBomb.BrushType, brushBomb);

            EditorBrush brushBlock = new EditorBrusBlock();
            brushBlock.BrushType = EChipType.CT_Block;
            EditorBrush.m_brushes.Add(brushBlock.BrushType, brushBlock);

            EditorBrush brushBirthPoint = new Editor_BrusBirthPoint();
            brushBirthPoint.BrushType = EChipType.CT_BirthPoint;
            EditorBrush.m_brushes.Add(brushBirthPoint.BrushType, brushBirthPoint);

            EditorBrush brushBirthPointLoop = new Editor_BrusBirthPointLoop();
            brushBirthPointLoop.BrushType = EChipType.CT_BirthPointLoop;
            EditorBrush.m_brushes.Add(brushBirthPointLoop.BrushType, brushBirthPointLoop);

            EditorBrush brushBirthPointWieght = new Editor_BrusBirthPointWeight();
            brushBirthPointWieght.BrushType = EChipType.CT_BirthPointWeight;
            EditorBrush.m_brushes.Add(brushBirthPointWieght.BrushType, brushBirthPointWieght);

            EditorBrush brushRandomChip = new Editor_BrusRandomChip();
            brushRandomChip.BrushType = EChipType.CT_InitRandom;
            EditorBrush.m_brushes.Add(brushRandomChip.BrushType, brushRandomChip);

            // CT_InitGroup reuses the random-chip brush, so both types share the requirement that
            // a group is selected first.
            EditorBrush brushInitChip = new Editor_BrusRandomChip();
            brushInitChip.BrushType = EChipType.CT_InitGroup;
            EditorBrush.m_brushes.Add(brushInitChip.BrushType, brushInitChip);

            // EditorBrushArea also serves the rule-area types below and CT_RedCarpet; each is a
            // separate instance with its own cached chip.
            EditorBrush brushNoReshuffle = new EditorBrushArea();
            brushNoReshuffle.BrushType = EChipType.CT_NoReshuffle;
            EditorBrush.m_brushes.Add(brushNoReshuffle.BrushType, brushNoReshuffle);

            EditorBrush brushNoMatch = new EditorBrushArea();
            brushNoMatch.BrushType = EChipType.CT_NoMatch;
            EditorBrush.m_brushes.Add(brushNoMatch.BrushType, brushNoMatch);

            EditorBrush brushNoBoosters = new EditorBrushArea();
            brushNoBoosters.BrushType = EChipType.CT_NoBoosters;
            EditorBrush.m_brushes.Add(brushNoBoosters.BrushType, brushNoBoosters);

            EditorBrush brushCollection = new EditorBrushCollection();
            brushCollection.BrushType = EChipType.CT_Collection;
            EditorBrush.m_brushes.Add(brushCollection.BrushType, brushCollection);

            EditorBrush brushCollectionIn = new EditorBrushCollectionEntry();
            brushCollectionIn.BrushType = EChipType.CT_CollectionEntry;
            EditorBrush.m_brushes.Add(brushCollectionIn.BrushType, brushCollectionIn);

            // The case brushes differ only in the footprint passed to the constructor, width first
            // and then height.
            EditorBrush brushCase1x2 = new EditorBrushCase(1, 2);
            brushCase1x2.BrushType = EChipType.CT_Case1x2;
            EditorBrush.m_brushes.Add(brushCase1x2.BrushType, brushCase1x2);

            EditorBrush brushRedCarpetPath = new EditorBrusPathGroup();
            brushRedCarpetPath.BrushType = EChipType.CT_RedCarpetPath;
            EditorBrush.m_brushes.Add(brushRedCarpetPath.BrushType, brushRedCarpetPath);

            EditorBrush brushRedCarpet = new EditorBrushArea();
            brushRedCarpet.BrushType = EChipType.CT_RedCarpet;
            EditorBrush.m_brushes.Add(brushRedCarpet.BrushType, brushRedCarpet);

            // The mailbox uses the plain block brush, and its panel is handled in Selected and
            // EditorBrusBlock.OnUnSelected.
            EditorBrush brushMailbox = new EditorBrusBlock();
            brushMailbox.BrushType = EChipType.CT_Mailbox;
            EditorBrush.m_brushes.Add(brushMailbox.BrushType, brushMailbox);

            EditorBrush brushRecycle = new EditorBrusBlock();
            brushRecycle.BrushType = EChipType.CT_Recycle;
            EditorBrush.m_brushes.Add(brushRecycle.BrushType, brushRecycle);

            EditorBrush brushLeaves = new EditorBrusBlock();
            brushLeaves.BrushType = EChipType.CT_Leaves;
            EditorBrush.m_brushes.Add(brushLeaves.BrushType, brushLeaves);

            EditorBrush brushGnomes = new EditorBrushGnomes();
            brushGnomes.BrushType = EChipType.CT_Gnomes;
            EditorBrush.m_brushes.Add(brushGnomes.BrushType, brushGnomes);

            EditorBrush brushCase2x2 = new EditorBrushCase(2, 2);
            brushCase2x2.BrushType = EChipType.CT_Case2x2;
            EditorBrush.m_brushes.Add(brushCase2x2.BrushType, brushCase2x2);
            
            EditorBrush brushFoam = new EditorBrusBlock();
            brushFoam.BrushType = EChipType.CT_Foam;
            EditorBrush.m_brushes.Add(brushFoam.BrushType, brushFoam);

            EditorBrush brushCase2x1 = new EditorBrushCase(2, 1);
            brushCase2x1.BrushType = EChipType.CT_Case2x1;
            EditorBrush.m_brushes.Add(brushCase2x1.BrushType, brushCase2x1);

            EditorBrush brushCopy = new Editor_BrushCopy();
            brushCopy.BrushType = EChipType.CT_Copy;
            EditorBrush.m_brushes.Add(brushCopy.BrushType, brushCopy);

            EditorBrush brushConveyorBelt = new EditorBrushConveyorBelt();
            brushConveyorBelt.BrushType = EChipType.CT_ConveyorBelt;
            EditorBrush.m_brushes.Add(brushConveyorBelt.BrushType, brushConveyorBelt);

            // Conveyor belt links use Editor_BrushLink, which connects the press cell to the
            // release cell.
            EditorBrush brushLink = new Editor_BrushLink();
            brushLink.BrushType = EChipType.CT_ConveyorBeltLink;
            EditorBrush.m_brushes.Add(brushLink.BrushType, brushLink);

            EditorBrush brushJelly = new EditorBrushJelly();
            brushJelly.BrushType = EChipType.CT_Jelly;
            EditorBrush.m_brushes.Add(brushJelly.BrushType, brushJelly);

            EditorBrush brushCherries = new EditorBrusBlock();
            brushCherries.BrushType = EChipType.CT_Cherries;
            EditorBrush.m_brushes.Add(brushCherries.BrushType, brushCherries);

            EditorBrush brushHenhouse = new EditorBrusBlock();
            brushHenhouse.BrushType = EChipType.CT_Henhouse;
            EditorBrush.m_brushes.Add(brushHenhouse.BrushType, brushHenhouse);

            EditorBrush brushHairBall = new EditorBrusBlock();
            brushHairBall.BrushType = EChipType.CT_HairBall;
            EditorBrush.m_brushes.Add(brushHairBall.BrushType, brushHairBall);
            
            EditorBrush brushLetter = new EditorBrushLetter();
            brushLetter.BrushType = EChipType.CT_Letter;
            EditorBrush.m_brushes.Add(brushLetter.BrushType, brushLetter);
            
            EditorBrush brushFoxPath = new EditorBrusPathGroup();
            brushFoxPath.BrushType = EChipType.CT_FoxPath;
            EditorBrush.m_brushes.Add(brushFoxPath.BrushType, brushFoxPath);
            
            EditorBrush brushFoxEnergy = new EditorBrusBlock();
            brushFoxEnergy.BrushType = EChipType.CT_FoxEnergy;
            EditorBrush.m_brushes.Add(brushFoxEnergy.BrushType, brushFoxEnergy);

            EditorBrush brushChampagne = new EditorBrusBlock();
            brushChampagne.BrushType = EChipType.CT_Champagne;
            EditorBrush.m_brushes.Add(brushChampagne.BrushType, brushChampagne);

            EditorBrush brushSuperHairBall = new EditorBrusBlock();
            brushSuperHairBall.BrushType = EChipType.CT_SuperHairBall;
            EditorBrush.m_brushes.Add(brushSuperHairBall.BrushType, brushSuperHairBall);

            EditorBrush brushFlip = new EditorBrusBlock();
            brushFlip.BrushType = EChipType.CT_Flip;
            EditorBrush.m_brushes.Add(brushFlip.BrushType, brushFlip);
        }
        /// <summary>
        /// Static handler for picking a tutorial coordinate, independent of Current. It always
        /// pushes client event 1003 first; a left click then stores the cell as the tutorial
        /// coordinate and a right click returns the editor to the normal state.
        /// </summary>
        public static void ChooseCell(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePos)
        {
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(1003, true, 0f, new object[0]);
            if (evt == eEditorSimulateMouseButton.Left)
            {
                SingletonBase<EditorTutorialMgr>.GetInstance().SetChooseCoord(x, y);

            }
            if (evt == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorStateMgr>.GetInstance().SetEditorState(EditorStateType.normal);
            }
        }

        /// <summary>
        /// The default ignores the chip; EditorBrusBlock overrides it to replace Chip_Tool when the
        /// chip is non-null.
        /// </summary>
        public virtual void SetChipTool(PBChip chip)
        {

        }

        public virtual void OnSelected()
        {

        }

        public virtual void OnUnSelected()
        {
        }

        public virtual void Pause()
        {
        }

        public virtual void Resume()
        {

        }

        /// <summary>
        /// Starts a gesture at cell (x, y). MouseUpdate continues it with later cells and pointer
        /// positions and MouseUp ends it, which is the sequence the link and portal brushes rely
        /// on.
        /// </summary>
        public abstract void MouseDown(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePos);

        public abstract void MouseUpdate(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition);

        public abstract void MouseUp(eEditorSimulateMouseButton evt, int x, int y, Vector2 mousePosition);

        /// <summary>
        /// Aborts a gesture; brushes that register GL callbacks override it to remove them.
        /// </summary>
        public virtual void Cancel()
        {
        }

        /// <summary>
        /// Draws a 1 by 1 footprint using Current's chip rather than this instance's, so it expects
        /// a brush to be selected. EditorBrushCase overrides the size and EditorBrushCamera draws
        /// nothing.
        /// </summary>
        public virtual void DrawArea(Vector2 gridIndex)
        {
            MonoBehaviourSingle<EditorGridSet>.GetInstance().DrawBrushArea(gridIndex, Current.Chip_Tool, 1, 1);
        }
    }
}
