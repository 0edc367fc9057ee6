/*
 * Chip view that owns child chip views: masks set on it are also set on each child, and recycling
 * it destroys every child through the spawner and empties the list.
 */
using Obj = System.Object;
using IxneLix.Common.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplayChipContainer : DisplayChip {
		protected List<DisplayChip> _Children = new List<DisplayChip>();

		public override void SetMask(ICell cell) {
			base.SetMask(cell);
			for(int i = 0; i < _Children.Count; i++) {
				_Children[i].SetMask(cell);
			}
		}

		public override void OnRecycle() {
			base.OnRecycle();
			for(int i = 0; i < _Children.Count; i++) {
				GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(_Children[i]);
			}
			_Children.Clear();
		}
	}
}
