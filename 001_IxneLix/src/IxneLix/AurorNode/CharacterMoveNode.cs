/*
 * Walks a character to a target position and continues the graph through MoveEnd when it arrives.
 * Exec looks up the character, keeps it in a field, ends its earlier action, installs this node's
 * arrival callback and starts the move. OnPause and OnResume use that stored character to stop the
 * movement and then start it again toward the same target.
 */
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
    [Node.CreateNodeMenu("Actor/CharacterMoveNode")]
	public class CharacterMoveNode : AurorNodeBase
    {
	    [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
	    [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
	    /// <summary>
	    /// Fires when the character reports that it has reached ToPos; Out is not fired here.
	    /// </summary>
	    [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection MoveEnd;
	    
	    public int ID;
	    public Vector3 ToPos;

	    /// <summary>
	    /// Set by the lookup in Exec and read by OnPause and OnResume; it stays null if the lookup
	    /// failed.
	    /// </summary>
	    private Character character;

	    protected override void Init()
	    {
		    name = "CharacterMoveNode";
		    base.Init();
	    }

	    public override void Exec()
	    {
		    if (CharacterMgr.GetInstance().TryGetValue(ID, out this.character))
		    {
			    this.character.gameObject.SetActive(true);
			    // The earlier action is finished first, and only then is OnMoveEnd pointed at this
			    // node, before MoveTo starts.
			    this.character.CompletePreviousAction();
			    this.character.OnMoveEnd = OnDestinationReached;
			    this.character.MoveTo(ToPos);
		    }
		    else
		    {
			    // When the lookup fails, only an error is logged and no port fires.
			    string msg = string.Format("Npc {0} 在图 {1} 中找不到", ID, AurorNodeMgr.GetInstance().GetCurrentRoadmapID());
			    Debug.LogError(msg);
		    }
	    }

	    public override void OnPause()
	    {
		    if (this.character != null)
		    {
			    this.character.SetStop(true);
		    }
	    }

	    public override void OnResume()
	    {
		    if (this.character != null)
		    {
			    this.character.SetStop(false);
			    this.character.gameObject.SetActive(true);
			    this.character.OnMoveEnd = OnDestinationReached;
			    // Resuming starts a new move toward the same target instead of continuing the
			    // stopped one, and it reinstalls the callback first.
			    this.character.MoveTo(ToPos);
		    }
	    }
	    
	    void OnDestinationReached()
	    {
		    Done(GetPort("MoveEnd"));
	    }

	    public override ushort GetNodeType()
	    {
		    return 407;
	    }

	    public override void SetPBData(byte[] data)
	    {
		    PBAurorNodeCharactorMove pbData;
		    if (Deserialize(data, out pbData))
		    {
			    ID = pbData.id;
			    // ID is taken as read from the message, with no roadmap conversion.
			    ToPos = IxneLix.Common.Match3.Utility.PBVector3ToVector3(pbData.to_pos);
		    }
	    }

	    public override byte[] GetNodeDataInEditor()
	    {
		    PBAurorNodeCharactorMove pbData = new PBAurorNodeCharactorMove()
		    {
			    id = ID,
			    to_pos = IxneLix.Common.Match3.Utility.Vector3ToPBVector3(ToPos),
                    
		    };
		    return SerializeNodeData(pbData);
	    }
    }
}
