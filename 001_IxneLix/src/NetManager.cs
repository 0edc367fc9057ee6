/*
 * Hands messages built in C# to the Lua side, as the network layer hands server messages: the
 * message name and its bytes (a protobuf block read from a BitMemStream) go to the Lua function
 * NetManager.CsToLuaDisposeMessage.
 */
using System.IO;
using CKNetwork;
using LuaInterface;

public class NetManager : SingletonBase<NetManager>
{
    public void CsToLuaDisposeMessage(string messageName, BitMemStream stream)
    {
        MemoryStream body = null;
        stream.Serial(ref body);
        LuaFunction func = AppFacade.Instance.LuaManager.GetFunction("NetManager.CsToLuaDisposeMessage");
        func.Call(messageName, new LuaByteBuffer(body.ToArray()));
    }
}
