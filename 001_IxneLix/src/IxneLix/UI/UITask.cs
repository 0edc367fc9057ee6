/*
 * Runs the task-selection panel: it lays out up to three task widgets, flies them in from the
 * right with a bounce, and flies out whichever task the player confirmed before starting that
 * task's scene. On open it reads the current milestone to place reward markers on a vertical
 * progress slider, tweens the slider to the new percentage and, when an award is due, opens the
 * gift panel and hides itself until the reward event arrives. The shared UITaskData statics link
 * one opening of the panel to the next: lastClickTask holds the confirmed group, lastOpenList
 * holds the on-screen group ids in slot order, lastProgress holds the slider fill, and
 * disableClickTask gates clicks while animations or awards are pending. A widget that finishes
 * fades out, moves to the end of _taskPanels and lets the others slide left, and then any new open
 * tasks fly into the freed slots.
 */
using System.Collections.Generic;
using DG.Tweening;
using IxneLix.AurorNode;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Task;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
	public class UITask : UIBase
	{
		/// <summary>
		/// Pixel height of the slider bar, read in ManualInit; reward markers are placed as a
		/// fraction of it.
		/// </summary>
		private int _sliderHeight;
		/// <summary>
		/// Static, so it is measured once as half the first box's height and shared by every later
		/// instance.
		/// </summary>
		private static int BoxHeight = 0;
		private const float DelayTime = 0.1f;
		private const float FlyOutTime = 0.6f;
		private const int MaxTaskWidget = 3;
		private const int WidgetWidth = 552;
		private const float SliderFade = 0.2f;
		private const float FlyInTime = 0.33f;
		private const int BounceLen = 60;
		private const float BounceTime = 0.25f;
		private const int SecondBounceLen = 20;
		private const float SecondBounceTime = 0.25f;
		/// <summary>
		/// Captured when the object is created, so widgets start exactly one screen width to the
		/// right of their slot.
		/// </summary>
		readonly int FlyLen = Screen.width;
		private bool _hasTutorial;
		private bool _isGetAward;
		private List<UITaskWidget> _taskPanels = new List<UITaskWidget>();
		private List<Image>        _rewards    = new List<Image>();

		private bool       _firstInit   = true;
		private CanvasGroup _sliderCanvas;
		private Transform  _tranTask;
		private Image      _imgFlyBulb;
		private Image      _imgSliderBg;
		private Image      _imgSlider;
		private Image      _imgBox;
		private Image      _imgAward;
		private Text       _txtAward;

		public UITask()
		{

		}

		public void FlyOut(TaskGroup curTask)
		{
			if (_hasTutorial)
				ClientEventHelper.PushEvent(GameEventID.E_UIMain_UpdateStar, 0);
			// The loop stops at the first inactive widget, so it relies on SetVisible keeping
			// active widgets at the front of the list.
			for (int i = 0; i < _taskPanels.Count; i++)
			{
				if (!_taskPanels[i].trans.gameObject.activeSelf)
					break;
				Tweener tweener = _taskPanels[i].trans.DOLocalMoveX(_taskPanels[i].trans.localPosition.x - Screen.width, FlyOutTime);
				// Only the first widget's tween gets the callback, so the UI closes and the scene
				// starts once, not once per widget.
				if (curTask != null && i == 0)
					tweener.onComplete = () =>
                    {
                        SingletonBase<AurorNodeMgr>.GetInstance().Clear();
                        UIManager.Instance.ForceCloseUI(GetUIId(), null);
                        UpdateScene(curTask);
                    };
			}

			ShowSliderCanvas(false);
			IxneLix.WwiseInterface.PostEvent(AK.EVENTS.SE_TASK_OUT);
		}

		public Image GetFlyBulb()
		{
			return _imgFlyBulb;
		}

		public override void OnClose()
		{
			foreach (var widget in _taskPanels)
				widget.trans.DOKill();

			_hasTutorial = false;
			SingletonBase<AurorNodeCtrl>.GetInstance().ResumeGraph();
			UIMainCtrl.ClearMainCtrlState();
			base.OnClose();
			UITaskData.disableClickTask = false;
			ClientEventHelper.PushEvent(GameEventID.E_UIMain_UpdateMail, 1);
		}

		public override void OnOpen()
		{
			base.OnOpen();
			ClientEventHelper.PushEvent(GameEventID.E_UIMain_UpdateMail, 0);
			SingletonBase<AurorNodeCtrl>.GetInstance().PauseGraph();
			// HideAwardBox may have hidden the final award box on an earlier opening.
			if (!_imgAward.gameObject.activeSelf)
				_imgAward.gameObject.SetActive(true);

			_sliderCanvas.alpha = 0;
			_hasTutorial = UIManager.Instance.IsUIOpen("UISceneTutorail");
			if (_hasTutorial)
				ClientEventHelper.PushEvent(GameEventID.E_UIMain_UpdateStar, 1);
			// CheckAward must run before disableClickTask is set from _isGetAward and before
			// ShowSlider reads it.
			CheckAward();
			SetRewardsBox();
			UITaskData.disableClickTask = _isGetAward;
			UpdateTaskWidget();
			// With no confirmed task the slider is set at once; after a confirmation it is left at
			// its old value so ShowSlider can animate the gain.
			if (UITaskData.lastClickTask == 0)
				UpdateSliderValue(false);
			vp_Timer.In(0.3f, dt => ShowSlider());
			_firstInit = false;
		}

		private void SetRewardsBox()
		{
			var milestone = SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone();
			int curIndex = milestone.GetCurRewardIndex();
			curIndex = curIndex < 0 ? 0 : curIndex;
			// Only rewards before the last one get markers; the last one is shown by _imgAward.
			// For example, 4 rewards give len 3 and markers at indexes 0 to 2.
			int len = milestone.GetRewardCount() - 1;
			for (int i = 1; i < len; ++i)
				CheckRewardsImage(i);
			
			// For example, with len 3 and curIndex 1, marker 0 is hidden and markers 1 and 2 are
			// shown; markers below the current reward are treated as already claimed.
			int index = curIndex < len ? curIndex : len;
			if (index <= 0)
				_rewards[0].gameObject.SetActive(false);
			else
				for (int i = 0; i < index; ++i)
					_rewards[i].gameObject.SetActive(false);
			
			for (int i = index; i < len; ++i)
				_rewards[i].gameObject.SetActive(true);
			
			List<PBMTReward> rewards = milestone.GetRewards();
			// For example, with a 400-pixel slider, a 50 percent reward sits at 200 plus
			// BoxHeight.
			for (int i = curIndex; i < len; ++i)
				SetHeight(_rewards[i].GetComponent<RectTransform>(), (rewards[i].percent / 100f) * _sliderHeight);
		}

		private void HideAwardBox()
		{
			var milestone = SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone();
			int curIndex = milestone.GetCurRewardIndex();
			// When the current reward is the last one, the award image is hidden rather than a
			// marker.
			if (milestone.GetRewardCount() - 1 == curIndex)
				_imgAward.gameObject.SetActive(false);
			else
			{
				curIndex = curIndex < 0 ? 0 : curIndex;
				if (curIndex >= 0 && curIndex < _rewards.Count)
					_rewards[curIndex].gameObject.SetActive(false);
			}
		}

		private void CheckRewardsImage(int index)
		{
			// Indexes arrive in increasing order from 1, so at most one clone is added per call;
			// clones copy marker 0 and share its parent.
			if (_rewards.Count <= index)
			{
				var go = Object.Instantiate(_rewards[0]).GetComponent<Image>();
				go.transform.SetParent(_rewards[0].transform.parent, false);
				_rewards.Add(go);
			}
		}

		private void SetHeight(RectTransform rect, float height)
		{
			// The extra BoxHeight lifts the box by half its height.
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, height + BoxHeight);
		}

		private void ShowSliderCanvas(bool isShow)
		{
			if (isShow)
				_sliderCanvas.DOFade(1, SliderFade);
			else
				_sliderCanvas.DOFade(0, SliderFade);
		}

		protected override void Awake()
		{
			base.Awake();
			// AutoInit must come first because ManualInit uses the references it finds.
			AutoInit();
			ManualInit();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Removes the handler that ManualInit registered.
			ClientEventHelper.UnRegisterEvent(GameEventID.E_Task_Reward, OnGetReward);
		}

		private void AutoInit()
		{
			_tranTask = transform.Find("ScalePanel/widget_task$").GetComponent<Transform>();
			_imgFlyBulb = transform.Find("img_flyBulb$").GetComponent<Image>();
			_imgSliderBg = transform.Find("RightPanel/img_sliderBg$").GetComponent<Image>();
			_imgSlider = transform.Find("RightPanel/img_sliderBg$/img_sliderBottom/img_slider$").GetComponent<Image>();
			_imgBox = transform.Find("RightPanel/img_sliderBg$/img_sliderBottom/img_box$").GetComponent<Image>();
			_imgAward = transform.Find("RightPanel/img_sliderBg$/img_award$").GetComponent<Image>();
			_txtAward = transform.Find("RightPanel/img_sliderBg$/txt_award$").GetComponent<Text>();
		}

		private Sequence CreateFlyInSequence(RectTransform trans, float toPos, System.Action moveCb = null)
		{
			Sequence sequence = DOTween.Sequence();
			// Overshoots 60 pixels past the slot, because the widget moves in from the right; it
			// then swings 20 pixels back and settles. The whole move takes 0.83 seconds.
			sequence.Append(trans.DOLocalMoveX(toPos - BounceLen, FlyInTime));
			if (moveCb != null)
				sequence.AppendCallback(() =>
				{
					// Runs between the overshoot and the settle, so the confirm state appears
					// while the widget is still moving.
					moveCb();
				});
			sequence.Append(trans.DOLocalMoveX(toPos + SecondBounceLen, SecondBounceTime));
			sequence.Append(trans.DOLocalMoveX(toPos, SecondBounceTime));
			return sequence;
		}

		private Sequence CreateMoveSequence(RectTransform trans, float toPos, float time, int bounce, float bounceTime)
		{
			Sequence sequence = DOTween.Sequence();
			sequence.Append(trans.DOLocalMoveX(toPos - bounce, time));
			sequence.Append(trans.DOLocalMoveX(toPos, bounceTime));
			return sequence;
		}

		private void FadeOutWidget(UITaskWidget widget)
		{
			int idx = _taskPanels.IndexOf(widget);
			if (idx != -1)
			{
				// Widgets that show a confirm state wait 0.2 seconds and then fade over 0.3
				// seconds; the others fade at once over 0.2 seconds.
				float delay = widget.NeedShowConfirm() ? 0.3f : SliderFade;
				Tweener tweener = widget.canvasGroup.DOFade(0, delay);
				if (widget.NeedShowConfirm())
					tweener.SetDelay(SliderFade);

				tweener.onComplete = () =>
                {
                    UITaskData.lastOpenList.Remove(widget.taskGroupId);
                    if (_taskPanels.Count - idx > 0)
                        MoveLefts(widget.taskGroupId);
                    // Moving the faded widget to the end keeps the remaining active widgets at the
                    // front indexes, matching their slots in lastOpenList.
                    _taskPanels.Remove(widget);
                    _taskPanels.Add(widget);
                    vp_Timer.In(DelayTime, dt =>
                    {
                            // The short delay lets the left slide start before new tasks fly in.
                            NewFlyInside();
                    }); 
					if (!_isGetAward)
                        UITaskData.disableClickTask = false;
                };
			}
		}

		private UITaskWidget FindWidget(int task)
		{
			foreach (var widget in _taskPanels)
			{
				if (widget.taskGroupId == task)
					return widget;
			}

			return null;
		}

		private List<TaskGroup> GetFlyTasks()
		{
			if (UITaskData.lastClickTask == 0)
			{
				return AppFacade.Instance.TaskManager.GetCurrentOpenTasks();
			}

			// After a confirmation the previous order is kept. A group that is no longer running
			// gets a bare TaskGroup so its widget stays in its old slot and can fade out from
			// there.
			if (UITaskData.lastOpenList.Count > 0)
			{
                List<TaskGroup> list = new List<TaskGroup>();
				foreach (var groupId in UITaskData.lastOpenList)
				{
                    var group = AppFacade.Instance.TaskManager.FindRunningTaskGroup(groupId);
                    if(group != null)
					    list.Add(group);
                    else
                        list.Add(new TaskGroup(groupId));
				}

				return list;
			}

			return AppFacade.Instance.TaskManager.GetCurrentOpenTasks();
		}

		private int GetToPos(int idx, int count)
		{
			float half = (count / 2.0f);
			// Centres the row around x = 0. For example, count 3 gives -552, 0 and 552; count 2
			// gives -276 and 276.
			int toPos = (int)((idx - half + 0.5f) * WidgetWidth);
			return toPos;
		}
		private void ManualInit()
		{
			_sliderCanvas = _imgSliderBg.GetComponent<CanvasGroup>();
			RectTransform rect = _imgSliderBg.transform.Find("img_sliderBottom").GetComponent<RectTransform>();
			_sliderHeight = (int)rect.sizeDelta.y;
			_imgFlyBulb.gameObject.SetActive(false);
			_taskPanels.Add(new UITaskWidget(_tranTask, this));
			// Clones the template so that exactly MaxTaskWidget widgets exist, all under the same
			// parent.
			for (int i = 1; i < MaxTaskWidget; ++i)
			{
				var go = Object.Instantiate(_tranTask.gameObject);
				go.transform.SetParent(_tranTask.parent, false);
				_taskPanels.Add(new UITaskWidget(go.transform, this));
			}

			_rewards.Add(_imgBox);
			ClientEventHelper.RegisterEvent(GameEventID.E_Task_Reward, OnGetReward);
			if (BoxHeight == 0)
				BoxHeight = (int)_imgBox.GetComponent<RectTransform>().sizeDelta.y / 2;
		}

		private void MoveLefts(int exceptTask)
		{
			var lastTasks = AppFacade.Instance.TaskManager.GetCurrentOpenTasks();
			for (int i = 0; i < UITaskData.lastOpenList.Count; ++i)
			{
				UITaskWidget widget = FindWidget(UITaskData.lastOpenList[i]);
				// Slot positions are computed against the number of open tasks, so the remaining
				// widgets already sit where the new row will be centred.
				CreateMoveSequence(widget.trans, GetToPos(i, lastTasks.Count), 0.3f, 50, 0.3f);
			}
		}

		private void NewFlyInside()
		{
			if (UITaskData.lastOpenList.Count == 0)
			{
				UpdateTaskWidget();
			}
			else
			{
				var curTasks = AppFacade.Instance.TaskManager.GetCurrentOpenTasks();
				// Slots from lastOpenList.Count onward are filled with the tasks at the same
				// indexes of the open list; with isFirstDelay set, even the first newcomer waits
				// one step.
				if (UITaskData.lastOpenList.Count < curTasks.Count)
					SetVisible(UITaskData.lastOpenList.Count, curTasks, true);
			}
		}

		private void OnGetReward(ClientEvent e)
		{
			UITaskData.disableClickTask = false;
			if (SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone().IsComplete())
			{
				UITaskData.lastClickTask = 0;
				// With the milestone complete, the panel and the main UI close, and the cards
				// scene opens behind the cloud-loading transition.
				CloseWindow();
				UIManager.Instance.CloseUI("UIMain");
				IxneLix.WwiseInterface.ShouldStopSound = false;
				UIManager.Instance.OpenCloudLoading(() =>
				{
					UIManager.Instance.OpenUI("UISceneCards");
				});
			}
			else
			{
				vp_Timer.In(1f, dt =>
				{
					UIManager.Instance.PlayAnimation("UIMain", "UIMain_3chose1_close");
					// Reactivates the panel that UpdateTaskSlider hid while the gift panel was
					// open, and then rechecks the award before flying out the confirmed task.
					gameObject.SetActive(true);
					CheckAward();
					FlyOutCurTask(false);
				});
			}
		}

		/// <summary>
		/// Called when the first widget of a fly-in batch lands.
		/// </summary>
		private void OnPosition()
		{
			if (UITaskData.lastClickTask != 0) //点击确认按钮
			{
				if (!_isGetAward)
					FlyOutCurTask(true);
			}
			else
			{
				if (!_isGetAward)
					UITaskData.disableClickTask = false;
				foreach (var widget in _taskPanels)
				{
					if (widget.trans.gameObject.activeSelf)
						widget.SetSlider();
				}

				AppFacade.Instance.SceneTutorialMgr.CommonShowTutorial();
			}
		}

		private void FlyOutCurTask(bool isSetSlider)
		{
			UITaskWidget widget = FindWidget(UITaskData.lastClickTask);
			if (isSetSlider && widget != null)
				widget.SetSlider();
			//防止快速点击两次飞出两个
			TaskGroup curTask = AppFacade.Instance.TaskManager.FindRunningTaskGroup(UITaskData.lastClickTask);
			// A group that is still running has not finished, so nothing fades out. Clearing
			// lastClickTask first means a second quick click finds no group to fade.
			if (curTask == null && !_isGetAward)
			{
				UITaskData.lastClickTask = 0;
				FadeOutWidget(widget);
				IxneLix.WwiseInterface.PostEvent(AK.EVENTS.SE_TASK_OUT);
			}
		}

		private void ShowSlider()
		{
			ShowSliderCanvas(true);
			UpdateSliderValue();
			UpdateTaskSlider();
		}

		private void SetPosition(int from, int count, bool isFirstDelay)
		{
			float half = (count / 2.0f);
			// The sound plays once per batch, and only when at least one widget will move.
			if (from != count)
				IxneLix.WwiseInterface.PostEvent(AK.EVENTS.SE_TASK_IN);
			for (int i = from; i < count; ++i)
			{
				int toPos = (int)((i - half + 0.5f) * WidgetWidth);
				_taskPanels[i].trans.anchoredPosition = new Vector2(toPos + FlyLen, 0f);
				System.Action moveCb = null;
				if (_taskPanels[i].NeedShowConfirm())
					moveCb = _taskPanels[i].ShowConfirm;
				Sequence sequence = CreateFlyInSequence(_taskPanels[i].trans, toPos, moveCb);
				// With isFirstDelay false, the delays are 0, 0.1 and 0.2 seconds; with true, they
				// are 0.1, 0.2 and 0.3 seconds.
				int offset = isFirstDelay ? 1 : 0;
				if (isFirstDelay && i == from)
					sequence.SetDelay(DelayTime);
				if (i > from)
					sequence.SetDelay((i - from + offset) * DelayTime);
				if (i == from)
					sequence.OnComplete(() => { OnPosition(); });
			}
		}

		private void SetTaskActive(GameObject go, bool isActive)
		{
			if (go.activeSelf != isActive)
				go.SetActive(isActive);
		}

		private void SetVisible(int from, List<TaskGroup> tasks, bool isFirstDelay)
		{
			// Extra tasks beyond the three widgets are not shown.
			int count = tasks.Count < _taskPanels.Count ? tasks.Count : _taskPanels.Count;
			for (int i = from; i < count; ++i)
			{
                // Resets the alpha that FadeOutWidget left at zero on a reused widget.
                _taskPanels[i].canvasGroup.alpha = 1;
				_taskPanels[i].SetTask(tasks[i]);
				SetTaskActive(_taskPanels[i].trans.gameObject, true);
				// 有可能已经完成的任务id恰好和未完成的任务相同,这个时候会导致Widget位置混乱
				int groupId = tasks[i].GroupId;
				// The placeholder for the confirmed group that has finished is not recorded, so it
				// is never counted as an open slot.
				if (groupId != UITaskData.lastClickTask || AppFacade.Instance.TaskManager.FindRunningTaskGroup(groupId) != null)
				{
					if (!UITaskData.lastOpenList.Contains(groupId))
						UITaskData.lastOpenList.Add(groupId);
					else
						Debug.LogError("Repeat task: " + groupId);
				}
			}

			for (int i = count; i < MaxTaskWidget; ++i)
				SetTaskActive(_taskPanels[i].trans.gameObject, false);

			SetPosition(from, count, isFirstDelay);
		}

		private void UpdateScene(TaskGroup curTaskGroup)
		{
			Task curTask = curTaskGroup.CurTask;
			//记录当前进入的任务
			int taskId = curTask.taskID;
			// The task is marked as begun and its flow controller set up before either the
			// decoration panel or the finish step runs.
			TaskHelper.BeginTask(taskId);

			//判断是否有场景装饰物件需要选择
			bool hasAddItems = curTask.HasAddItems();
			var _taskMgr = AppFacade.Instance.GetManager<TaskManager>("TaskManager");
			_taskMgr.InitFlowController(curTask.taskID);
			_taskMgr.PlayPreCutScene();

			if (hasAddItems)
			{
				SelectionProcess(curTask);
			}
			else
			{
				NoSelectionProcess(curTask);
			}
		}

		private void SelectionProcess(Task task)
		{
			UIDecorationPanel.ShowDecorationPanel(task.taskID);
		}

		private void NoSelectionProcess(Task curTask)
		{
			UIManager.Instance.ForceCloseUI("UIMain", null);
			AppFacade.Instance.TaskManager.FinishTask(curTask);
		}

        private void UpdateSliderValue(bool doFade = true)
		{
            int aimPro = SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone().GetAwardSliderPro();
			// Clamped at 100. After the first opening, an unchanged non-zero value returns early
			// so the slider does not replay its tween.
			aimPro = aimPro > 100 ? 100 : aimPro;
			if (!_firstInit && UITaskData.lastProgress * 100f == aimPro && aimPro > 0)
				return;
            _txtAward.text = string.Format("{0}%", aimPro);
			float aimValue = (float)aimPro / 100f;
			// A smaller target means progress restarted, for example on a new milestone, so the
			// tween starts from empty. For example, going from 0.3 to a target of 45 tweens from
			// 0.3 to 0.45; going from 0.8 to 20 tweens from 0 to 0.2.
			if (UITaskData.lastProgress > aimValue)
				UITaskData.lastProgress = 0;
			if (doFade)
			{
				_imgSlider.fillAmount = UITaskData.lastProgress;
				_imgSlider.DOFillAmount(aimValue, 0.4f);
			}
			else
				_imgSlider.fillAmount = aimValue;
			UITaskData.lastProgress = aimValue;
		}

		private void UpdateTaskSlider()
		{
			if (_isGetAward)
			{
				var milestone = SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone();
				// Records the screen position of the box being claimed, presumably for the gift
				// panel's animation: the award image when the milestone is complete, otherwise the
				// current marker.
				if (milestone.IsComplete())
					UITaskData.giftBoxPos = UILuaWidgetUtils.GetPosition(_imgAward);
				else
				{
					int curIndex = milestone.GetCurRewardIndex();
					curIndex = curIndex < 0 ? 0 : curIndex;
					if (curIndex >= 0 && curIndex < _rewards.Count)
						UITaskData.giftBoxPos = UILuaWidgetUtils.GetPosition(_rewards[curIndex]);
					else
						UITaskData.giftBoxPos = UILuaWidgetUtils.GetPosition(_imgAward);
				}
				vp_Timer.In(0.5f, dt =>
				{
					UIManager.Instance.OpenUIWithCB("UIGiftShowPanel", () =>
					{
						HideAwardBox();
						vp_Timer.In(0.5f, wait =>
						{
							// The panel stays hidden until OnGetReward reactivates it.
							gameObject.SetActive(false);
						});
						UIManager.Instance.PlayAnimation("UIMain", "UIMain_3chose1_open_2");
					});
				});
			}
		}

		private void CheckAward()
		{
			var curStone = SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone();
			int progress = curStone.GetAwardSliderPro();
			int needPro = curStone.GetAwardNeedPro();
			// An award is due once progress reaches a non-zero requirement, or whenever the
			// milestone is complete.
			if (progress >= needPro && needPro > 0)
				_isGetAward = true;
			else
				_isGetAward = curStone.IsComplete();
		}

		private void UpdateTaskWidget()
		{
			List<TaskGroup> curTasks = GetFlyTasks();
			// GetFlyTasks reads lastOpenList, so it must run before the list is cleared;
			// SetVisible then rebuilds the list in slot order.
			UITaskData.lastOpenList.Clear();
			SetVisible(0, curTasks, false);
		}
	}
}
