/*
 * Select home-design state. Entering with para null or true clears the node manager, stops
 * character actions, resets every character, starts the task's pre-dialogue graph in Decorate mode
 * when its id is positive, and shows the actors. Entering with false pauses the node manager,
 * hides the actors and closes the NPC bubble instead. Exit removes the graph.
 */
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using Auror.CharacterAction;
using IxneLix.SceneResLoad;
using IxneLix.Common.Config;
using IxneLix.AurorNode;
using IxneLix.UI;
using UnityEngine;

public class HDSelectState : HDState
{
    /// <summary>
    /// HomeDesignMgr sets this from the change event before Enter reads it.
    /// </summary>
    public int taskID;

    private int graphid = 0;

    public HDSelectState()
    {
        StateType = EHDStateType.Select;
    }

    public override void Enter(object para)
    {
        base.Enter(para);
        if (para == null || (bool)para)
        {
            //显示角色
            SingletonBase<AurorNodeMgr>.GetInstance().Clear();
            PBTask task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskID);
            SingletonBase<ActionManager>.GetInstance().StopCharacterAction();

            List<Character> tempCharacters = CharacterMgr.GetInstance().GetAll();
            for (int i = 0; i < tempCharacters.Count; i++)
            {
                tempCharacters[i].Reset();
            }
            if (task != null)
            {
                // Stored for Exit, which removes the graph whenever this is non-zero and then
                // resets it to 0.
                graphid = task.dialogue_pre_id;
                if (graphid > 0)
                {
                    AurorNodeRoadmap.Start(graphid, RoadmapType.Decorate);
                }
            }
            CharacterMgr.GetInstance().ShowActorsSmooth();
        }
        else
        {
            SingletonBase<AurorNodeMgr>.GetInstance().Pause();
            CharacterMgr.GetInstance().HideActorsSmooth();
            UIManager.Instance.CloseUI(EUIIDs.UINpcBubble);
        }
    }

    public override void Exit()
    {       
        base.Exit();
        if (graphid != 0)
        {
            SingletonBase<AurorNodeMgr>.GetInstance().RemoveAndClear(graphid, false);
            graphid = 0;
        }
    }
}
