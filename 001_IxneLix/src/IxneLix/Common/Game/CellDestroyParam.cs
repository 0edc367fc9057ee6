/*
 * Holds the settings for one cell-destroy request: the destroy type, a protect-frame count, an
 * optional bonus cell, an end layer, a collect switch, an order, and damage-under and
 * ignore-energy switches. Each constructor sets every field it does not take to the same default,
 * so callers give only what differs. The values are read back through properties by whatever
 * handles the destroy.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class CellDestroyParam : ICellDestroyParam
    {
        private eCellDestroyType _dt;

        private int _protectFrame;

        private ICell _bonusCell;

        private int _destroyEndLayer;

        private bool _collect;

        /// <summary>
        /// Starts true and is set by no constructor, so only the setter can turn it off.
        /// </summary>
        private bool _damageUnder = true;

        /// <summary>
        /// Baseline request: protect frames come from Match3Config.CellDestroyProtectFrame, there
        /// is no bonus cell, the end layer is -1 and collecting is on. The overloads below keep
        /// these defaults for each argument they do not take, so (dt, false) differs from (dt) only
        /// in Collect.
        /// </summary>
        public CellDestroyParam(eCellDestroyType dt)
        {
            _dt = dt;
            _protectFrame = Match3Config.CellDestroyProtectFrame;
            _bonusCell = null;
            _destroyEndLayer = -1;
            _collect = true;
        }

        public CellDestroyParam(eCellDestroyType dt, bool collect)
        {
            _dt = dt;
            _protectFrame = Match3Config.CellDestroyProtectFrame;
            _bonusCell = null;
            _destroyEndLayer = -1;
            _collect = collect;
        }

        public CellDestroyParam(eCellDestroyType dt, int protectFrame)
        {
            _dt = dt;
            _protectFrame = protectFrame;
            _bonusCell = null;
            _destroyEndLayer = -1;
            _collect = true;
        }

        public CellDestroyParam(eCellDestroyType dt, int protectFrame, ICell bonusCell)
        {
            _dt = dt;
            _protectFrame = protectFrame;
            _bonusCell = bonusCell;
            _destroyEndLayer = -1;
            _collect = true;
        }

        public CellDestroyParam(eCellDestroyType dt, int protectFrame, ICell bonusCell, int destroyEndLayer)
        {
            _dt = dt;
            _protectFrame = protectFrame;
            _bonusCell = bonusCell;
            _destroyEndLayer = destroyEndLayer;
            _collect = true;
        }

        public CellDestroyParam(eCellDestroyType dt, int protectFrame, ICell bonusCell, int destroyEndLayer, bool collect)
        {
            _dt = dt;
            _protectFrame = protectFrame;
            _bonusCell = bonusCell;
            _destroyEndLayer = destroyEndLayer;
            _collect = collect;
        }

        public int ProtectFrame
        {
            get { return _protectFrame; }
        }

        public eCellDestroyType DestroyType
        {
            get { return _dt; }
        }

        public ICell BonusCell
        {
            get { return _bonusCell; }
        }

        public int DestroyEndLayer
        {
            get { return _destroyEndLayer; }
        }

        public bool Collect
        {
            get { return _collect; }
        }

        /// <summary>
        /// Order and IgnoreEnergy are not constructor arguments and default to 0 and false; callers
        /// set them with an object initializer, as CellStateSpawnBonus does with Order.
        /// </summary>
        public int Order { get; set; }

        public bool DamageUnder
        {
            get { return _damageUnder; }
            set { _damageUnder = value; }
        }

        public bool IgnoreEnergy { get; set; }
    }
}
