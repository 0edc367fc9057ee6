/*
 * Reports the player's progress records: login, task start and finish, story start and finish,
 * furniture added or replaced, each with the ids that name it.
 */
using System.Collections.Generic;

public static class BIReporter
{
    public static void RecordLogin()
    {
        Report("login");
    }

    public static void RecordTaskStart(int groupId, int taskId)
    {
        Report("task_start", "group_id", groupId, "task_id", taskId);
    }

    public static void RecordTaskFinish(int groupId, int taskId, int furnitureGroupId, int costStar)
    {
        Report("task_finish", "group_id", groupId, "task_id", taskId, "furniture_group_id", furnitureGroupId, "cost_star", costStar);
    }

    public static void RecordStoryStart(int graphId)
    {
        Report("story_start", "graph_id", graphId);
    }

    public static void RecordStoryFinish(int graphId)
    {
        Report("story_finish", "graph_id", graphId);
    }

    public static void RecordFunitureAdd(int groupId, int furnitureId)
    {
        Report("furniture_add", "group_id", groupId, "furniture_id", furnitureId);
    }

    public static void RecordFunitureReplace(int groupId, int oldFurnitureId, int newFurnitureId)
    {
        Report("furniture_replace", "group_id", groupId, "old_id", oldFurnitureId, "new_id", newFurnitureId);
    }

    /// <summary>
    /// keyValues alternate field name and value.
    /// </summary>
    private static void Report(string eventName, params object[] keyValues)
    {
        List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            fields.Add(new KeyValuePair<string, object>((string)keyValues[i], keyValues[i + 1]));
        }
        BIAnalytics.Track(eventName, fields);
    }
}
