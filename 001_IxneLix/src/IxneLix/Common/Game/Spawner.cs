/*
 * Makes the display objects of the board. A chip's view is a spine instance from SpineManager
 * (named by the chip's first grade resource) carrying the DisplayChip script of its chip type,
 * parented under Root on the ChessBoard layer; effects and loose spines come from ParticleManager
 * and SpineManager the same way. Destroyed views hand their spine back to the pool.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class Spawner : GameSingletonBase<Spawner>
    {
        private int _portalIndex;

        /// <summary>
        /// The board's root in the scene; views are placed under it.
        /// </summary>
        public Transform Root { get; set; }

        public int Layer_ChessBoard
        {
            get { return LayerMask.NameToLayer("ChessBoard"); }
        }

        public T SpawnChip<T>(string name, ESpineType type = ESpineType.Other) where T : DisplayChip
        {
            var spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(name, type, Layer_ChessBoard);
            if (spine == null)
            {
                return null;
            }
            spine.SetParent(Root);
            var obj = spine.rootTran.gameObject;
            var display = obj.GetComponent<T>();
            if (display == null)
            {
                display = obj.AddComponent<T>();
            }
            display.m_spine = spine;
            return display;
        }

        public DisplayChip SpawnChip(ICellChip chip)
        {
            var display = SpawnChip(chip.Data);
            if (display != null)
            {
                display.Initialize(chip);
            }
            return display;
        }

        /// <summary>
        /// A view of the chip kind with no chip behind it yet (SpawnChip(ICellChip) gives it one; the edge
        /// pieces of a chip set, foam's, get none, so foam's view reads no chip).
        /// </summary>
        public DisplayChip SpawnChip(PBChip data)
        {
            string name = data.grade_resource != null && data.grade_resource.Count > 0 ? data.grade_resource[0] : data.skin;
            switch (data.chip_type)
            {
                case EChipType.CT_Color: return SpawnChip<DisplayChipColor>(name);
                case EChipType.CT_Bonus: return SpawnChip<DisplayChipBonus>(name, ESpineType.Bonus);
                case EChipType.CT_Wall: return SpawnChip<DisplayWall>(name);
                case EChipType.CT_Jelly: return SpawnChip<DisplayJelly>(name);
                case EChipType.CT_HairBall: return SpawnChip<DisplayHairBall>(name);
                case EChipType.CT_SuperHairBall: return SpawnChip<DisplaySuperHairBall>(name);
                case EChipType.CT_Henhouse: return SpawnChip<DisplayHenhouse>(name);
                case EChipType.CT_Fox: return SpawnChip<DisplayChipFox>(name);
                case EChipType.CT_FoxPath: return SpawnChip<DisplayChipFoxPath>(name);
                case EChipType.CT_ConveyorBelt: return SpawnChip<DisplayConveyorBelt>(name);
                case EChipType.CT_Champagne: return SpawnChip<DisplayChampagne>(name);
                case EChipType.CT_Flip: return SpawnChip<DisplayFlipBoard>(name);
                case EChipType.CT_Collection: return SpawnChip<DisplayCollection>(name);
                case EChipType.CT_CollectionEntry: return SpawnChip<DisplayCollectionEntry>(name);
                case EChipType.CT_Foam: return SpawnChip<DisplayChip>(name);
                default: return SpawnChip<DisplayBlock>(name);
            }
        }

        /// <summary>
        /// The view of a chip kind that stands on a cell without being one of its chips (the
        /// entry of a collector).
        /// </summary>
        public DisplayChip SpawnChip(EChipType chipType, ICell cell)
        {
            var data = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(chipType);
            if (data == null)
            {
                return null;
            }
            var chip = ChipFactory.New(data, 0);
            chip.Cell = cell;
            return SpawnChip(chip);
        }

        public void DestroyChipImmediately(DisplayChip chip)
        {
            if (chip == null)
            {
                return;
            }
            chip.OnRecycle();
            var spine = chip.m_spine;
            Object.Destroy(chip);
            if (spine != null)
            {
                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine);
            }
        }

        /// <summary>
        /// A new number for each portal pair, so their views can tell pairs apart.
        /// </summary>
        public int GetPortalIndex()
        {
            return _portalIndex++;
        }

        public ParticleInstance SpawnEffect(string name, EParticleType type)
        {
            var effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(name, type, Layer_ChessBoard);
            if (effect != null)
            {
                effect.SetParent(Root);
            }
            return effect;
        }

        public SpineInstance SpawnSpine(string name, ESpineType type)
        {
            var spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(name, type, Layer_ChessBoard);
            if (spine != null)
            {
                spine.SetParent(Root);
            }
            return spine;
        }
    }
}
