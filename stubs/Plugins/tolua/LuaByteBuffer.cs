// Stand-in for tolua's LuaByteBuffer: bytes that reach Lua as a Lua string (e.g. a serialized message).
namespace LuaInterface
{
    public class LuaByteBuffer
    {
        public byte[] buffer;

        public LuaByteBuffer(byte[] buf)
        {
            buffer = buf;
        }
    }
}
