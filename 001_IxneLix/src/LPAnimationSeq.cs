/*
 * A move of its object to a local position, started from Lua (UILuaWidgetUtils.DoLpAnimation): CreateTween
 * takes the end as (x, y, z, seconds), waits Delay seconds first and calls CB when the move ends.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class LPAnimationSeq : MonoBehaviour
{
    public float Delay;

    public Action CB;

    public Tween CreateTween(Vector4 end)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMove(new Vector3(end.x, end.y, end.z), end.w));
        sequence.AppendCallback(() =>
        {
            if (CB != null)
            {
                Action cb = CB;
                CB = null;
                cb();
            }
        });
        sequence.SetDelay(Delay);
        return sequence;
    }
}
