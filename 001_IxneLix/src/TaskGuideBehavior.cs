/*
 * Keeps the task ID for one guide entry. A click passes that ID to the TaskManager from AppFacade,
 * and Clear hides the entry and resets the ID to 0.
 */
using IxneLix.Common.Task;
using UnityEngine;
using UnityEngine.UI;

public class TaskGuideBehavior : MonoBehaviour
{
    public Text taskName;//任务名
    private int _taskID;//任务ID

    //设置任务信息
    public void SetInfo(int taskID)
    {
        _taskID = taskID;
    }

    //点击任务Item
    public void OnClickToTaskItem()
    {
        TaskManager taskManager = AppFacade.Instance.GetManager<TaskManager>("TaskManager");
        taskManager.GoToTask(_taskID);
    }

    //清除任务信息
    public void Clear()
    {
        gameObject.SetActive(false);
        _taskID = 0;
    }

}
