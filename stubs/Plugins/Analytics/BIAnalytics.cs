// Stand-in for the analytics (BI) service the client reports to: it keeps no connection and sends nothing;
// each record is written to the log as one line, the event name and then its fields in the order given.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class BIAnalytics
{
    public static void Track(string eventName, IList<KeyValuePair<string, object>> fields)
    {
        StringBuilder sb = new StringBuilder("[BI] ").Append(eventName);
        for (int i = 0; i < fields.Count; i++)
        {
            sb.Append(' ').Append(fields[i].Key).Append('=').Append(fields[i].Value);
        }
        Debug.Log(sb.ToString());
    }
}
