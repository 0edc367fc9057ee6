/*
 * Records, in order, which cells triggered bonuses and by what type, and reads it like a stack
 * through its last entry. Add returns the list so calls can be chained, and Clone lets a branch
 * extend a copy.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
	public class BonusTriggerList
	{
		private struct CellTriggerType
		{
			public Cell          Cell;
			public eBonusTriggerType TriggerType;
		}

		private List<CellTriggerType> _stack;

		public BonusTriggerList() {
			_stack = new List<CellTriggerType>();
		}

		public Cell LastCell {
			get {
				// On an empty list this returns null rather than throwing.
				if (_stack.Count <= 0) {
					return null;
				}
				
				return _stack[_stack.Count - 1].Cell;
			}
		}

		public eBonusTriggerType LastTriggerType {
			get {
				if (_stack.Count <= 0) {
					return eBonusTriggerType.None;
				}

				return _stack[_stack.Count - 1].TriggerType;
			}
		}

		public BonusTriggerList Add(Cell cell, eBonusTriggerType t) {
			_stack.Add(new CellTriggerType() {Cell = cell, TriggerType = t});
			return this;
		}

		public BonusTriggerList Clone() {
			BonusTriggerList list = new BonusTriggerList();
			// The struct entries are copied, but the Cell references inside them are shared.
			list._stack.AddRange(_stack);
			return list;
		}
	}
}
