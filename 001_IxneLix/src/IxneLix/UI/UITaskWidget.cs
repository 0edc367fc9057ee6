/*
 * Drives one task card in the task panel. It binds the card's child UI elements by path and shows
 * a TaskGroup's name, bulb cost, icon, confirm state and sub-task progress bar. A click spends the
 * group's bulb cost from the player's MP, or opens "UIMoreBulbs" if MP is short, and then flies a
 * bulb sprite from a shared start point to this card along a curved path. When the bulb lands and
 * the icon's bounce sequence ends, the parent UITask plays its close animation and flies the task
 * out. The static UITaskData.disableClickTask flag, once set, blocks further clicks on any card.
 */
using DG.Tweening;
using IxneLix.Common.Game;
using IxneLix.Common.Resource;
using IxneLix.Common.Task;
using IxneLix.Common.Utility;
using IxneLix.Localization;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IxneLix.UI
{
    public class UITaskWidget
    {
        public CanvasGroup canvasGroup;
        public RectTransform trans;
        /// <summary>
        /// Pixel width of the full slider track. It is measured once from the first widget built
        /// and then shared by all widgets; 0 means it has not been measured yet.
        /// </summary>
        private static int SubTaskSliderLen = 0;

        private Button _btnTask;
        private Image _bulbIcon;
        private Image _confirmIcon;
        private TaskGroup _curTask;
        private UITask _parent;
        private GameObject _subSlider;
        private RectTransform _subTaskSliderIcon;
        private Image _taskIcon;
        private Text _txtBulb;
        private Text _txtSubTask;
        private Text _txtTaskName;
        private string _iconName;
        /// <summary>
        /// World-space Y of the first widget's task button, captured once and shared; StartBulbFly
        /// uses it as the vertical offset of the flight target.
        /// </summary>
        private static int VerticleOffset = 0;

        /// <summary>
        /// Every child path must exist under the card, since a failed Find returns null and the
        /// chained GetComponent call then throws.
        /// </summary>
        public UITaskWidget(Transform trans, UITask parent)
        {
            this.trans = trans as RectTransform;
            _btnTask = trans.Find("bg/btn_green/btn_task").GetComponent<Button>();
            _txtTaskName = trans.Find("bg/img_nameBg/txt_taskName").GetComponent<Text>();
            _txtBulb = trans.Find("bg/btn_green/btn_task/txt_taskBulb").GetComponent<Text>();
            _taskIcon = trans.Find("bg/img_taskIcon").GetComponent<Image>();
            _confirmIcon = trans.Find("bg/img_confirm").GetComponent<Image>();
            _bulbIcon = trans.Find("bg/btn_green/btn_task/img_taskBulb").GetComponent<Image>();
            _subSlider = trans.Find("bg/img_subTaskSliderBottom").gameObject;
            _subTaskSliderIcon = trans.Find("bg/img_subTaskSliderBottom/img_subTaskSlider").GetComponent<RectTransform>();
            _txtSubTask = trans.Find("bg/img_subTaskSliderBottom/txt_subtask").GetComponent<Text>();
            canvasGroup = trans.GetComponent<CanvasGroup>();
            if (SubTaskSliderLen == 0)
            {
                SubTaskSliderLen = (int)trans.Find("bg/img_subTaskSliderBottom").GetComponent<RectTransform>().sizeDelta.x;
            }
            _btnTask.onClick.AddListener(() =>
            {
                OnClickBtnTask();
            });
            _parent = parent;
            if (VerticleOffset == 0)
            {
                VerticleOffset = (int)UILuaWidgetUtils.GetWorldPosition(_btnTask).y;
            }
        }
        /// <summary>
        /// Returns -1 while no task group is bound.
        /// </summary>
        public int taskGroupId
        {
            get
            {
                return _curTask != null ? _curTask.GroupId : -1;
            }
        }
        /// <summary>
        /// SetConfirm hides the task button when this card's group was the last one clicked and is
        /// no longer running, so a hidden button means the confirm mark is due.
        /// </summary>
        public bool NeedShowConfirm()
        {
            return !_btnTask.gameObject.activeSelf;
        }

        /// <summary>
        /// Refreshes the progress bar with a tween for multi-task groups; single-task groups are
        /// left alone.
        /// </summary>
        public void SetSlider()
        {
            if (IsShowSlider())
            {
                SetSliderContent(false);
            }
        }

        /// <summary>
        /// Resets the bulb's alpha to 1 because StartBulbFly fades it to 0.6 after a click.
        /// </summary>
        public void SetTask(TaskGroup task)
        {
            _curTask = task;
            _txtTaskName.text = task.TaskName;
            _txtBulb.text = task.CurTask.m_need_star.ToString();
            _bulbIcon.color = new Color(_bulbIcon.color.r, _bulbIcon.color.g, _bulbIcon.color.b, 1);
            // The sprite is reloaded only when the icon name changes. _iconName is set inside the
            // callback, so a second SetTask made before the load finishes can start another load.
            if (_iconName != task.TaskIcon)
            {        
                MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(task.TaskIcon, (sprite) =>
                {
                    // The load is asynchronous, so the image may be gone by the time the sprite
                    // arrives.
                    if (_taskIcon != null)
                    {
                        _taskIcon.sprite = sprite;
                        _iconName = task.TaskIcon;
                    }
                });
            }
            SetConfirm();
            CheckSlider();
        }

        public void ShowConfirm()
        {
            _confirmIcon.gameObject.SetActive(true);
            WwiseInterface.PostEvent(AK.EVENTS.SE_TASK_TICK);
        }

        private void CheckSlider()
        {
            if (!IsShowSlider())
            {
                _subSlider.SetActive(false);
            }
            else
            {
                SetSliderContent(false);
            }
        }

        /// <summary>
        /// Requires SetTask to have run first; a null _curTask throws here.
        /// </summary>
        private bool IsShowSlider()
        {
            return !_curTask.IsSingle;
        }

        public TaskGroup GetBindTaskGroup()
        {
            return _curTask;
        }

        private void OnClickBtnTask()
        {
            // The flag is set before any early return, so one click is handled at most once. The
            // low-MP path calls UITaskData.Clear instead of running the fly sequence.
            if (UITaskData.disableClickTask == false)
            {
                UITaskData.disableClickTask = true;
                if (UIManager.Instance.IsUIOpen("UISceneTutorail"))
                {
                    AppFacade.Instance.SceneTutorialMgr.EndTutorail();
                }
                // Example: with 3 MP and a task needing 5 stars, the player is sent to UIMoreBulbs
                // and nothing is spent.
                if (PlayerData.GetInstance().GetMp() < _curTask.CurTask.m_need_star)
                {
                    UITaskData.Clear();
                    UIManager.Instance.OpenUI("UIMoreBulbs");
                    return;
                }
                var mainUI = UIManager.Instance.FindOpenUI("UIMain");
                // Recorded here so that SetConfirm, on a later rebind, can tell this group was the
                // one chosen.
                UITaskData.lastClickTask = _curTask.GroupId;
                if (mainUI != null)
                {
                    mainUI.PlayAnimation("UIMain_3chose1_open_2");
                }
                UpdateTask();
                StartBulbFly((task) =>
                {
                    _parent.PlayCloseAnimation();
                    _parent.FlyOut(task);
                });
            }
        }

        private void UpdateTask()
        {
            // Subtracts the bulb cost from MP under the reason "tsk_cost" and passes the same
            // amount to MilestoneManager.SetTempLight.
            var mpUsed = _curTask.CurTask.m_need_star;
            PlayerData.GetInstance().MinusMp(mpUsed, "tsk_cost");
            MilestoneManager.GetInstance().SetTempLight(mpUsed);
        }

        private void SetConfirm()
        {
            // Confirm applies only to the last clicked group, and only once TaskManager no longer
            // lists it as running. In that case the button is hidden. The confirm icon is always
            // hidden here until ShowConfirm turns it on.
            var active = _curTask.GroupId == UITaskData.lastClickTask;
            if (active)
            {
                active = AppFacade.Instance.TaskManager.FindRunningTaskGroup(_curTask.GroupId) == null;
            }
            _btnTask.gameObject.SetActive(!active);
            if (_confirmIcon.gameObject.activeSelf)
            {
                _confirmIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// With isOld true the bar snaps to its size silently. With false it tweens over 0.2 s and
        /// plays the progress sound when the width changes by more than 0.01. Every call shown
        /// passes false.
        /// </summary>
        private void SetSliderContent(bool isOld)
        {
            _subSlider.SetActive(true);
            var curTaskIndex = _curTask.TaskIndex;
            // When showing the old state while the displayed index lags behind, the bar shows one
            // step back, clamped at 0. ShowIndex is then brought up to date, so the step back is
            // shown only once.
            if (isOld && _curTask.ShowIndex < _curTask.TaskIndex)
            {
                curTaskIndex--;
                curTaskIndex = curTaskIndex < 0 ? 0 : curTaskIndex;
                _curTask.ShowIndex = _curTask.TaskIndex;
            }
            var allTask = _curTask.TaskCount;
            _txtSubTask.text = string.Format("{0} / {1}", curTaskIndex, allTask);
            // Example: TaskIndex 2 of TaskCount 5 on a 300 px track gives a width of 120 px and
            // the text "2 / 5".
            var len = ((float)(curTaskIndex) / (allTask * 1.0f)) * SubTaskSliderLen;
            var end = new Vector2(len, _subTaskSliderIcon.sizeDelta.y);
            if (isOld)
            {
                _subTaskSliderIcon.sizeDelta = end;
            }
            else
            {
                if (Math.Abs(end.x - _subTaskSliderIcon.sizeDelta.x) > 0.01)
                {
                    WwiseInterface.PostEvent(AK.EVENTS.SE_TASK_PROGRESS);
                }
                DG.Tweening.ShortcutExtensions46.DOSizeDelta(_subTaskSliderIcon, end, 0.2f);
            }
        }

        private void StartBulbFly(Action<TaskGroup> onComplete)
        {
            var imgFlyBulb = _parent.GetFlyBulb();
            imgFlyBulb.gameObject.SetActive(true);
            imgFlyBulb.transform.localPosition = UITaskData.bulbPos;

            // The target is the bulb icon's local position, shifted by this card's X and the
            // shared VerticleOffset.
            var end = _bulbIcon.transform.localPosition + new Vector3(this.trans.localPosition.x, VerticleOffset, 0);
            var start = imgFlyBulb.transform.localPosition;
            var line = end - start;
            // Two control points bend the path. The first sits at the start height, 50 px beyond
            // the start X plus the horizontal distance. The second sits 50 px above the end,
            // pulled back by a fifth of the horizontal distance.
            var step1 = start + new Vector3(line.x + 50, 0, 0);
            var step2 = end + new Vector3(-System.Math.Abs(line.x) * 0.2f, 50, 0);
            // Duration is 0.0006 s per pixel of straight-line distance with a 0.5 s floor; a 1000
            // px flight takes 0.6 s and a 500 px flight is raised to 0.5 s.
            var time = line.magnitude * 0.0006f;
            time = time < 0.5f ? 0.5f : time;
            var list = BezierUtils.GetBeizerList(start, step1, step2, end);
            // The Bezier points are fed to a Catmull-Rom path with a resolution of 10.
            imgFlyBulb.transform.DOLocalPath(list, time, PathType.CatmullRom, PathMode.Full3D, 10)
            .onComplete = () =>
            {
                WwiseInterface.PostEvent(AK.EVENTS.SE_STAR_USED);
                imgFlyBulb.gameObject.SetActive(false);
                // The icon squashes to 0.8, overshoots to 1.25 and settles at 1.0 over 0.3 s. The
                // parent is called only after this sequence ends, while the 0.3 s fade runs
                // alongside it.
                var seq = DOTween.Sequence();
                seq.Append(_bulbIcon.transform.DOScale(0.8f, 0.1f));
                seq.Append(_bulbIcon.transform.DOScale(1.25f, 0.1f));
                seq.Append(_bulbIcon.transform.DOScale(1.0f, 0.1f));
                seq.onComplete = () =>
                {
                    onComplete(_curTask);
                };
                _bulbIcon.DOFade(0.6f, 0.3f);
            };
            // The launch sound plays right after the tween starts; the landing sound plays in the
            // completion callback.
            WwiseInterface.PostEvent(AK.EVENTS.SE_STAR_USE);
        }
    }
}
