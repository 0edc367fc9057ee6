// Stand-in for DOTween's DOTweenComponent: the hidden object (kept across scenes) whose Update advances all
// running tweens by the frame's Time.deltaTime.
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
