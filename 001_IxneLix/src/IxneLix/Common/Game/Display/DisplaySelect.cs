/*
 * Chip display with no start-up work.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplaySelect : DisplayChip
	{
		

		public override void OnStart()
		{
		}
	}
}
