// Stand-in for DOTween's getter/setter delegates (DG.Tweening.Core), used by DOTween.To.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
