/*
 * Turns touch input into cell selections on the level's ChessBoard, once per frame. Update returns
 * early when there is no level or board, when input is disabled, during a replay, or when any
 * touch lies over UI. It also clears a lone first selection that has waited longer than
 * CellSelectTime. A new touch is raycast through Camera to select the cell it hits, and its finger
 * is recorded. On later frames that finger either swipes past FingerWipeDistance to select a
 * neighbour of SelectedPos1, or selects the cell under it. IgnoreChessBoardInput reads Camera
 * through Inst.
 */
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.UI;

namespace IxneLix.Common.Game.Display
{
    public class GeneralInput : MonoBehaviour
    {
        /// <summary>
        /// Backed by MonoBehaviour.enabled, so setting it false also stops Unity from calling
        /// Update.
        /// </summary>
        public bool Enable
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public bool IsReplaying { get; set; } // 是否在回放过程中

        public Camera Camera;
        public float FingerWipeDistance;

        public static GeneralInput Inst { get; private set; }

        void Start()
        {
            _touched = false;
            _fingerId = 0;
            _lastTouchPos = Vector2.zero;
            _selectPastTime = 0;

            // Inst is assigned in Start, so it stays null until this component's first frame.
            Inst = this; 
        }

        void OnDestroy()
        {
            Inst = null;
        }

        private bool _touched;
        private int _fingerId;
        /// <summary>
        /// Set only when tracking starts, so swipe deltas measure total travel from the touch-down
        /// point rather than movement since the last frame.
        /// </summary>
        private Vector2 _lastTouchPos;

        /// <summary>
        /// Seconds a first selection may stand without a second one before it is cleared; the
        /// elapsed time lives on the board's SelectedPastTime.
        /// </summary>
        public float CellSelectTime;
        float _selectPastTime;

        // Update is called once per frame
        void Update()
        {
            if (GameSingletonBase<LevelController>.Inst == null || GameSingletonBase<LevelController>.Inst.Level == null)
            {
                return;
            }

            ChessBoard chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            if (!Enable || chessBoard == null)
            {
                return;
            }

            if (IsReplaying)
            {
                return;
            }

            if (!chessBoard.SelectedBooster.HasValue)
            {
                // The timeout runs only with no booster selected and exactly one position chosen;
                // once a second position exists the timer stops advancing.
                if (chessBoard.SelectedPos1.HasValue && !chessBoard.SelectedPos2.HasValue)
                {
                    chessBoard.SelectedPastTime += Time.deltaTime;
                    if (chessBoard.SelectedPastTime > CellSelectTime)
                    {
                        chessBoard.ClearSelectedPos();
                    }
                }
            }


            // 按钮不响应
            for (int i = 0; i < Input.touchCount; ++i)
            {
                // Any touch over UI aborts the whole frame, so a second finger resting on a button
                // also pauses swipe tracking.
                if (UIManager.Instance.IsPointerOver(Input.GetTouch(i).position))
                {
                    return;
                }
            }

            if (_touched) // 在滑动
            {
                bool hasMatched = false;
                Vector2 pos = _lastTouchPos;
                int touchCount = Input.touchCount;
                for (int i = 0; i < touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId == _fingerId)
                    {
                        hasMatched = true;
                        pos = touch.position;
                        break;
                    }
                }

                // The tracked finger is gone, so tracking ends and the next touch starts a new
                // one.
                if (!hasMatched)
                {
                    _touched = false;
                    _fingerId = 0;
                }

                else
                {
                    if (GameSingletonBase<LevelController>.Inst.Level.ChessBoard.SelectedPos1.HasValue)
                    {
                        Position pos1 = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.SelectedPos1.Value;
                        Position pos2 = pos1; // 如果没有，就是单指点击，还是选中pos1
                        // Example with FingerWipeDistance 50: a delta of (-80, 20) has the larger
                        // x part above 50 and selects pos1.Left; (30, 30) has neither part
                        // strictly larger, so it falls to the raycast and picks the cell under the
                        // finger.
                        Vector2 delta = pos - _lastTouchPos;
                        float deltaXAbs = Mathf.Abs(delta.x);
                        float deltaYAbs = Mathf.Abs(delta.y);
                        if (deltaXAbs > deltaYAbs && deltaXAbs > FingerWipeDistance)
                        {
                            pos2 = delta.x < 0 ? pos1.Left : pos1.Right;
                        }
                        else if (deltaXAbs < deltaYAbs && deltaYAbs > FingerWipeDistance)
                        {
                            pos2 = delta.y < 0 ? pos1.Down : pos1.Up;
                        }
                        else
                        {
                            Ray ray = Camera.ScreenPointToRay(pos);
                            RaycastHit hitInfo;
                            if (Physics.Raycast(ray, out hitInfo))
                            {
                                if (hitInfo.collider != null && hitInfo.collider.transform.parent != null)
                                {
                                    DisplayCell cellCompoent = hitInfo.collider.transform.parent.GetComponent<DisplayCell>();
                                    if (cellCompoent != null)
                                    {
                                        pos2 = cellCompoent.Pos;
                                    }
                                }
                            }
                        }

                        // The selection changes only to a different position for which the board
                        // returns a cell; this runs on every frame while the finger stays down.
                        if (pos2 != pos1)
                        {
                            ICell cell = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.GetCell(pos2, true);
                            if (cell != null)
                            {
                                GameSingletonBase<LevelController>.Inst.Level.ChessBoard.SetSelectedPos(pos2);
                            }
                        }
                    }
                }
            }
            else if (Input.touchCount > 0 && !_touched)
            {
                // 没匹配上，说明不是同一根手指
                Touch touch = Input.touches[0];
                Ray ray = Camera.ScreenPointToRay(touch.position);
                RaycastHit hitInfo;
                if (Physics.Raycast(ray, out hitInfo))
                {
                    if (hitInfo.collider != null)
                    {
                        // Tracking starts on any collider hit, not only on cells, so a later swipe
                        // is measured against whatever SelectedPos1 the board already holds.
                        _touched = true;
                        _fingerId = touch.fingerId;
                        _lastTouchPos = touch.position;
                        
                        DisplayCell cellCompoent = hitInfo.collider.transform.parent != null ? hitInfo.collider.transform.parent.GetComponent<DisplayCell>() : null;
                        if (cellCompoent != null)
                        {
                            GameSingletonBase<LevelController>.Inst.Level.ChessBoard.SetSelectedPos(cellCompoent.Pos);
                        }
                        else
                        {
                            // A non-cell hit clears the selection only while a booster is
                            // selected; otherwise the existing selection is kept.
                            if (chessBoard.SelectedBooster.HasValue)
                            {
                                chessBoard.ClearSelectedPos();
                            }
                        }
                    }
                }
            }
        }
    }

}
