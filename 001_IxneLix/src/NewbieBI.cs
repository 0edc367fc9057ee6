/*
 * The new player's funnel: each step of a first session (install copy done, game start, first
 * story, levels and their goals) is reported as a "newbie" record with its step name; level steps
 * carry the player's chapter.
 */
using System.Collections.Generic;
using IxneLix.Common.Game;

public static class NewbieBI
{
    public static void Record(string step)
    {
        BIAnalytics.Track("newbie", new List<KeyValuePair<string, object>>
        {
            new KeyValuePair<string, object>("step", step),
        });
    }

    /// <summary>
    /// A level of the current chapter has started.
    /// </summary>
    public static void RecordChapter()
    {
        RecordLevelStep("lv_strt");
    }

    public static void RecordFinishLevel()
    {
        RecordLevelStep("lv_fin");
    }

    /// <summary>
    /// One goal of the level has been collected in full.
    /// </summary>
    public static void RecordFinishTarger()
    {
        RecordLevelStep("lv_tgt_fin");
    }

    private static void RecordLevelStep(string step)
    {
        BIAnalytics.Track("newbie", new List<KeyValuePair<string, object>>
        {
            new KeyValuePair<string, object>("step", step),
            new KeyValuePair<string, object>("chapter", SingletonBase<PlayerData>.GetInstance().GetChapter()),
        });
    }
}
