/*
 * Turns a character to a target rotation and continues the graph through RotateEnd when the turn
 * finishes. Exec looks up the character, activates it, ends its earlier action, and installs the
 * completion callback on the character's OnMoveEnd hook, the same hook the move node uses. Loading
 * and saving reuse the move node's message type and use only its id and to_rotation fields.
 */
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
    [Node.CreateNodeMenu("Actor/CharacterRotateNode")]
	public class CharacterRotateNode : AurorNodeBase
    {
	    [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
	    [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
	    /// <summary>
	    /// Fires from OnExecComplete once the rotation finishes.
	    /// </summary>
	    [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection RotateEnd;
	    
	    public int ID;
	    public Vector3 ToRotation;

	    protected override void Init()
	    {
		    name = "CharacterRotateNode";
		    base.Init();
	    }

	    public override void Exec()
	    {
		    if (CharacterMgr.GetInstance().TryGetValue(ID, out var character))
		    {
			    character.gameObject.SetActive(true);
			    character.CompletePreviousAction();
			    // The rotation signals completion through the same OnMoveEnd hook as movement, so
			    // this assignment replaces any callback that was set before.
			    character.OnMoveEnd = OnExecComplete;
			    character.RotateTo(ToRotation);
		    }
		    else
		    {
			    // When the character is missing, only an error is logged and RotateEnd never
			    // fires.
			    string msg = string.Format("Npc {0} 在图 {1} 中找不到", ID, AurorNodeMgr.GetInstance().GetCurrentRoadmapID());
			    Debug.LogError(msg);
		    }
	    }

	    void OnExecComplete()
	    {
		    Done(GetPort("RotateEnd"));
	    }

	    public override ushort GetNodeType()
	    {
		    return 409;
	    }

	    public override void SetPBData(byte[] data)
	    {
		    base.SetPBData(data);
		    PBAurorNodeCharactorMove pbData;
		    if (Deserialize(data, out pbData))
		    {
			    // ID is used as stored in the message, with no roadmap conversion.
			    ID = pbData.id;
			    ToRotation = IxneLix.Common.Match3.Utility.PBVector3ToVector3(pbData.to_rotation);
		    }
	    }

	    public override byte[] GetNodeDataInEditor()
	    {
		    PBAurorNodeCharactorMove pbData = new PBAurorNodeCharactorMove()
		    {
			    id = ID,
			    to_rotation = IxneLix.Common.Match3.Utility.Vector3ToPBVector3(ToRotation),

		    };
		    return SerializeNodeData(pbData);
	    }

    }
}
