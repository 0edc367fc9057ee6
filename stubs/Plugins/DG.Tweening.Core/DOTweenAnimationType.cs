// Stand-in for DOTween Pro's DOTweenAnimationType: which property a DOTweenAnimation component tweens.
namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        Rotate,
        LocalRotate,
        Scale,
        Fade,
    }
}
