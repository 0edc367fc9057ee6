/*
 * Lists task kinds numbered from zero; Scenario is 0 here but 1 in PhaseTaskType.
 */
using UnityEngine;

namespace IxneLix.Common.Task
{
    public enum TaskType
    {
        Scenario,
        Exploration,
        MagicMoment
    }
}
