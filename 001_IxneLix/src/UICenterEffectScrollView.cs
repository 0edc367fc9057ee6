/*
 * Snaps a horizontal scroll list so that one child sits at the viewport's horizontal center, and
 * reports which child is nearest that center. Drags, flicks, button presses, taps and the
 * MoveToIndex/AnimateToIndex calls mostly just set _targetPos and _shouldCenter; Update lerps the
 * content toward the target while the UICenterEffectBar scrollbar is not being dragged. Each
 * frame, the nearest child and its neighbours get a 0..ScaleRate rate from their distance to the
 * center, and index changes go to the title effect and the registered handler. Left and right
 * buttons appear after ButtonShowTime idle seconds. Calls made before Start are queued and
 * replayed once the lists exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UICenterEffectScrollView : MonoBehaviour, IEndDragHandler, IDragHandler, IBeginDragHandler, IPointerClickHandler
{
    /// <summary>
    /// Minimum horizontal pointer delta in the last drag event that counts as a flick and moves one
    /// item further.
    /// </summary>
    public float VolityThreshold;
    /// <summary>
    /// Lerp factor per second for auto-centering.
    /// </summary>
    public float MoveSpeed = 20;
    public float ButtonShowTime = 5;

    public bool CanButtonClick;
    public float ScaleRate = 1;
    public Component TitleEffect;

    public Button LeftBtn;
    public Button RightBtn;

    private RectTransform _content;
    private float _targetPos;
    private bool _shouldCenter;
    private float _centerPos;
    private float _volity;
    private int _preIndex;
    private bool _preBarDraging;

    private ScrollRect _scrollView;
    private List<RectTransform> _rectList;
    private IEffectItemInterface[] _effectItems;
    private UICenterEffectBar _bar;
    private IEffectTitleInterface _iTitleEffect;

    private System.Action<int> _indexChangeCallBack;

    /// <summary>
    /// Index requested before Start; -1 means none.
    /// </summary>
    private int _moveIndex = -1;
    private int _animateIndex = -1;
    private bool _hasInit = false;

    /// <summary>
    /// Jumps without animation and updates the item effects; the index callback fires later, in
    /// Update, when the nearest index changes.
    /// </summary>
    public void MoveToIndex(int index)
    {
        if (!_hasInit)
        {
            _moveIndex = index;
            return;
        }

        _targetPos = GetTargetPosition(index);
        var pos = _content.localPosition;
        pos.x = _targetPos;
        _content.localPosition = pos;
        ChangeNotice(index);
    }

    public void AnimateToIndex(int index)
    {
        if (!_hasInit)
        {
            _animateIndex = index;
            return;
        }
        _targetPos = GetTargetPosition(index);
        _shouldCenter = true;
    }

    /// <summary>
    /// Time of the last interaction, used to decide when the buttons show.
    /// </summary>
    private DateTime _stillTime;
    /// <summary>
    /// Replaces any earlier handler; only one is kept.
    /// </summary>
    public void AddIndexChangeHandler(System.Action<int> callBack)
    {
        _indexChangeCallBack = callBack;
    }


    void Start()
    {
        _scrollView = GetComponent<ScrollRect>();
        // Unrestricted, so ScrollRect does not clamp or pull back the content while this script
        // positions it.
        _scrollView.movementType = ScrollRect.MovementType.Unrestricted;
        _content = _scrollView.content;
        var selfRect = GetComponent<ScrollRect>().GetComponent<RectTransform>();
        _rectList = new List<RectTransform>(_content.childCount);
        _effectItems = new IEffectItemInterface[_content.childCount];
        _iTitleEffect = TitleEffect.GetComponent<IEffectTitleInterface>();
        for (int i = 0; i < _content.childCount; i++)
        {
            _rectList.Add(_content.GetChild(i).GetComponent<RectTransform>());
            _effectItems[i] = _content.GetChild(i).GetComponent<IEffectItemInterface>();
        }

        _bar = _scrollView.horizontalScrollbar as UICenterEffectBar;
        // Half the viewport width, the x at which GetTargetPosition places a child.
        _centerPos = selfRect.rect.width / 2f;
        if (LeftBtn != null && CanButtonClick)
        {
            LeftBtn.onClick.AddListener(OnLeftClick);
        }
        if (RightBtn != null && CanButtonClick)
        {
            RightBtn.onClick.AddListener(OnRightClick);
        }
        // Snaps to the nearest child at start. _hasInit is set next, so the queued move and
        // animate calls below act at once; a queued animate runs last, so its target wins.
        OnEndDrag(null);
        _hasInit = true;
        if (_moveIndex != -1)
        {
            MoveToIndex(_moveIndex);
        }
        if (_animateIndex != -1)
        {
            AnimateToIndex(_animateIndex);
        }
        _stillTime = DateTime.Now;
    }

    #region 响应事件
    /// <summary>
    /// Snaps to the nearest child, or one further if the last delta passes VolityThreshold:
    /// dragging right (positive delta) selects the previous child, clamped to the ends. Start and
    /// the scrollbar release also call this with null.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        var index = GetTargetIndex();
        if (eventData != null)
        {
            if (Mathf.Abs(eventData.delta.x) > VolityThreshold)
            {
                index = AddIndex(index, (eventData.delta.x > 0 ? -1 : 1));
            }
        }

        _targetPos = GetTargetPosition(index);
        _shouldCenter = true;
        _stillTime = DateTime.Now;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stops centering so the lerp does not fight the drag.
        _shouldCenter = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    private void OnLeftClick()
    {
        var index = GetTargetIndex();
        index = AddIndex(index, -1);
        _targetPos = GetTargetPosition(index);
        _shouldCenter = true;
        _stillTime = DateTime.Now;
    }

    private void OnRightClick()
    {
        var index = GetTargetIndex();
        index = AddIndex(index, 1);
        _targetPos = GetTargetPosition(index);
        _shouldCenter = true;
        _stillTime = DateTime.Now;
    }

    /// <summary>
    /// Keeps the index in range: with 5 items, 4 + 1 stays 4 and 0 - 1 stays 0.
    /// </summary>
    private int AddIndex(int index, int add)
    {
        return Mathf.Clamp(index + add, 0, _rectList.Count - 1);
    }

    #endregion

    /// <summary>
    /// -1 makes the first frame count as a position change unless the content starts at exactly -1.
    /// </summary>
    private float _prePosx = -1;
    void Update()
    {
        // Dragging the scrollbar brings no OnEndDrag here, so its release is detected from the
        // change in Draging and handled as one.
        if (_preBarDraging && !_bar.Draging)
        {
            OnEndDrag(null);
        }
        var curIndex = GetTargetIndex();
        // _preIndex starts at 0, so an initial index of 0 is not reported.
        if (_preIndex != curIndex)
        {
            _preIndex = curIndex;
            if (_iTitleEffect != null)
            {
                _iTitleEffect.OnChange(curIndex);
            }
            if (_indexChangeCallBack != null)
            {
                _indexChangeCallBack(curIndex);
            }
        }
        //auto move
        if (_shouldCenter && !_bar.Draging)
        {
            var pos = _content.localPosition;
            // t is MoveSpeed times frame time: 20 at 60 fps closes about a third of the gap each
            // frame, and Lerp clamps t to 1 on long frames.
            pos.x = Mathf.Lerp(_content.localPosition.x, _targetPos, MoveSpeed * Time.deltaTime);
            _content.localPosition = pos;
        }

        if (_prePosx != _content.localPosition.x)
        {
            _prePosx = _content.localPosition.x;
            ChangeNotice(curIndex);
        }
        _preBarDraging = _bar.Draging;
        // _shouldCenter stays true after arrival, so the buttons show once ButtonShowTime has
        // passed since the last interaction; a drag hides them.
        var showBtn = !_preBarDraging && _shouldCenter && (DateTime.Now - _stillTime).TotalSeconds > ButtonShowTime;
        SetButton(showBtn);
    }

    private void SetButton(bool show)
    {
        // SetActive is called only when the state changes.
        if (LeftBtn != null && LeftBtn.isActiveAndEnabled != show)
        {
            LeftBtn.gameObject.SetActive(show);
        }
        if (RightBtn != null && RightBtn.isActiveAndEnabled != show)
        {
            RightBtn.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// 改变外部的表现
    /// </summary>
    private void ChangeNotice(int index)
    {
        // Only the centered item and its neighbours are updated; the others keep their last rate.
        for (int i = index - 1; i <= index + 1; i++)
        {
            if (i < 0 || i >= _effectItems.Length)
            {
                continue;
            }
            //偏移
            var deltaPos = Mathf.Abs(_content.localPosition.x + _rectList[i].localPosition.x - _centerPos);
            //间距
            var leftIndex = i - 1 >= 0 ? i - 1 : Mathf.Min(i + 1, _rectList.Count - 1);
            var intervalDistance = Mathf.Abs(_rectList[leftIndex].localPosition.x - _rectList[i].localPosition.x);
            // The rate is the offset in item spacings, capped at 1, times ScaleRate: with spacing
            // 200 and offset 50 it is 0.25. The first item measures spacing to its right
            // neighbour, and a lone item has spacing 0 and rate 0.
            var targetRate = intervalDistance > 0 ? deltaPos / intervalDistance : 0;
            _effectItems[i].OnChange(targetRate > 1 ? 1 * ScaleRate : targetRate * ScaleRate);
        }
    }

    /// <summary>
    /// Content x that puts the child at the center, solving content.x + child.x = _centerPos: a
    /// child at 600 with the center at 360 gives -240.
    /// </summary>
    private float GetTargetPosition(int index)
    {
        var pos = -_rectList[index].localPosition.x + _centerPos;
        return pos;
    }

    /// <summary>
    /// Nearest child to the center by the same sum; ties keep the lower index, and an empty list
    /// returns 0.
    /// </summary>
    private int GetTargetIndex()
    {
        int minIndex = 0;
        float targetPos = float.MaxValue;
        for (int i = 0; i < _rectList.Count; i++)
        {
            if (Mathf.Abs(_rectList[i].localPosition.x + _content.localPosition.x - _centerPos) < targetPos)
            {
                targetPos = Mathf.Abs(_rectList[i].localPosition.x + _content.localPosition.x - _centerPos);
                minIndex = i;
            }
        }
        return minIndex;
    }

    /// <summary>
    /// A tap centers the first of the three nearest items, checked left to right, whose rect
    /// contains the pointer; a tap that hits none of them does nothing.
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        int selfIndex = GetTargetIndex();
        for (int i = selfIndex - 1; i <= selfIndex + 1; i++)
        {
            if (i < 0 || i >= _rectList.Count)
            {
                continue;
            }
            var isCollide = RectTransformUtility.RectangleContainsScreenPoint(_rectList[i], eventData.position, eventData.enterEventCamera);
            if (isCollide)
            {
                _targetPos = GetTargetPosition(i);
                _shouldCenter = true;
                _stillTime = DateTime.Now;
                break;
            }
        }
    }
}
