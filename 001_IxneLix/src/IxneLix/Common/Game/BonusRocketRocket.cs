/*
 * Fires a horizontal and a vertical rocket from the second cell when two rocket bonuses combine.
 * Cell2 is flagged as triggering and locked against falling and swapping, and a fire event is
 * raised. Both rocket paths are locked now, but their explosions run in delayed actions. Both
 * cells are destroyed at once, and a third delayed action with the same delay clears the flag and
 * lifts the locks.
 */
namespace IxneLix.Common.Game
{
	public class BonusRocketRocket : BonusCombine
	{
		public override void Combine(Cell cell1, Cell cell2) {
			var list1 = new BonusTriggerList();
			var list2 = new BonusTriggerList();
			var param = new BonusTriggerParam();
			cell2.IsTriggeringBonus = true;
			cell2.LockFallingBy(cell2);
			cell2.LockSwapBy(cell2);
			SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRocketRocketFire(cell1, cell2);
			
			list1.Add(cell2, eBonusTriggerType.HRocket);
			// The left and right cells and positions are captured here, so the delayed trigger
			// uses paths computed before either cell is destroyed.
			cell2.LockHRocket(out var leftCells, out var leftPoses, out var rightCells, out var rightPoses, false);
			
			FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () => {
				cell2.TriggerRocket(leftCells, leftPoses, rightCells, rightPoses, param, list1);
				SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellDestroyByBonus(cell2, eCellDestroyType.DestroyByHRocket);
			}, Match3Config.RocketExplodeDelayFrame);
			
			// The vertical rocket gets its own list, so each chain records only its own trigger
			// type.
			list2.Add(cell2, eBonusTriggerType.VRocket);
			cell2.LockVRocket(out var topCells, out var topPoses, out var bottomCells, out var bottomPoses, false);
			
			FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () => {
				cell2.TriggerRocket(topCells, topPoses, bottomCells, bottomPoses, param, list2, false);
			}, Match3Config.RocketExplodeDelayFrame);
			
			cell1.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus));
			cell2.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus));
			
			FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () => {
				cell2.IsTriggeringBonus = false;
				cell2.UnLockFallingBy(cell2);
				cell2.UnLockSwapBy(cell2);
			}, Match3Config.RocketExplodeDelayFrame);
		}
	}
}
