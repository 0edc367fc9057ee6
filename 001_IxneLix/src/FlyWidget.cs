/*
 * Stacks UI items in a vertical column, flies a chosen item to DestPos and then slides the items
 * below it upward. AddFlyItem places each new item under the last one using the running offset
 * _curHeight. DisappearItem removes one item at a time from the list and starts its flight. The
 * flight's completion updates the offsets, hides the item and calls FlyOnComplete.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlyWidget : MonoBehaviour
{
    [Header("第一个Item距离顶端的偏移")]
    public int Top = 10;

    [Header("Item的高度间距")]
    public int OffsetY = 10;

    [Header("目标点")]
    public Vector2 DestPos = Vector2.zero;

    [Header("初始坐标X")]
    public float InitPosX = 50;

    [Header("飞行时间")]
    public float FlyTime = 1;

    [Header("飞行动画缓动类型")]
    public Ease EaseType = Ease.OutQuad;

    [Header("替代动画延迟Fly动画的时间")]
    public float ReplaceDelayTime = 0.5f;

    [Header("替代动画时间")]
    public float ReplaceTime = 0.5f;

    [Header("飞行动画结束回调")]
    public Action<RectTransform> FlyOnComplete;

    private List<RectTransform> _childs = new List<RectTransform>();
    /// <summary>
    /// The anchored y the next added item receives.
    /// </summary>
    private float _curHeight;
    /// <summary>
    /// True while a flight is running; DisappearItem ignores calls, rather than queuing them, until
    /// the flight's completion clears it.
    /// </summary>
    private bool _isDisappear;
    /// <summary>
    /// Height of the item being removed; the remaining items slide up by it plus OffsetY.
    /// </summary>
    private float _topHeight;

    public void AddFlyItem(Transform tempChild)
    {
        var child = tempChild as RectTransform;
        if (child == null)
        {
            Debug.LogError("AddFlayItem Error: RectTransform child is null");
            return;
        }
        // The first item resets the column: its height becomes _topHeight, and placement restarts
        // at Top.
        if (_childs.Count == 0)
        {
            _topHeight = child.sizeDelta.y;
            _curHeight = Top;
        }
        AddBottom(child);
    }

    public void DisappearItem(GameObject item)
    {
        if (_isDisappear == false)
        {
            _isDisappear = true;

            var index = -1;
            // If the same GameObject appears more than once, the last match is taken.
            for (var i = 0; i < _childs.Count; i++)
            {
                if (_childs[i].gameObject == item)
                {
                    index = i;
                }
            }

            if (index == 0)
            {
                Disappear(_childs[0]);
                _childs.RemoveAt(0);
                MoveOthersToTop(_childs);
            }
            else if (index > 0)
            {
                _topHeight = _childs[index].sizeDelta.y;
                Disappear(_childs[index]);
                _childs.RemoveAt(index);
                //需要移动其它的child
                if (index < _childs.Count)
                {
                    MoveOthersToTop(_childs.GetRange(index, _childs.Count - index));
                }
            }
            else
            {
                // An item not in the list releases the flag at once, since no flight will clear
                // it.
                _isDisappear = false;
            }
        }
    }

    //子节点消失,参数：消失的子节点Transform
    private void Disappear(RectTransform top)
    {
        var oldPos = top.localPosition;
        var newPos = new Vector3(DestPos.x, DestPos.y, oldPos.z);

        top.DOLocalMove(newPos, FlyTime).SetEase(EaseType).onComplete = () =>
            {
                _isDisappear = false;
                // Adds back the removed item's height, plus OffsetY when items remain, then takes the
                // new first item's height as the next slide distance.
                _curHeight += _topHeight;
                top.gameObject.SetActive(false);

                if (_childs.Count > 0)
                {
                    _topHeight = _childs[0].sizeDelta.y;
                    _curHeight += OffsetY;
                }

                if (FlyOnComplete != null)
                {
                    FlyOnComplete(top);
                }
            };
    }

    //子节点底部出现
    private void AddBottom(RectTransform child)
    {
        // With the pivot at the top, anchoredPosition.y is the item's top edge. Example: Top 10,
        // OffsetY 10 and items 40 high give y values of 10, -40 and -90.
        child.pivot = new Vector2(child.pivot.x, 1);
        child.anchoredPosition = new Vector2(InitPosX, _curHeight);
        _childs.Add(child);

        _curHeight -= child.sizeDelta.y + OffsetY;
    }

    private void MoveOthersToTop(List<RectTransform> others)
    {
        foreach (var child in others)
        {
            // Each item slides up by _topHeight plus OffsetY over ReplaceTime after ReplaceDelayTime; the
            // target is computed from its local y at the moment this runs.
            child.DOLocalMoveY(child.localPosition.y + _topHeight + OffsetY, ReplaceTime).SetDelay(ReplaceDelayTime).SetEase(EaseType);
        }
    }
}
