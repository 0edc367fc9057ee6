/*
 * Shows or hides a missile by switching its particle renderer's enabled flag.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class MissileObject : MonoBehaviour
	{
		public ParticleSystemRenderer Missile;

		public void Show()
		{
			Missile.enabled = true;
		}

		public void Hide()
		{
			Missile.enabled = false;
		}
	}
}
