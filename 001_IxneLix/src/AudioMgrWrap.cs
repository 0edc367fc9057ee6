/*
 * Exposes the AudioMgr component to Lua by building a class table whose entries are static
 * callbacks that read values off the Lua stack, forward them to the manager and push any result
 * back. Register must run on a LuaState before scripts can use these names. Every callback has the
 * same shape: check the argument count, convert the receiver at stack index 1, call the C# method,
 * and return how many values were pushed. A C# exception becomes a Lua error through
 * toluaL_exception, so the failure reaches the calling script. PlayMusic and StopMusic pick a form
 * by stack size and use a fade time of 0.5 when none is given.
 */
using System;
using LuaInterface;

public class AudioMgrWrap
{
    public AudioMgrWrap()
    {
    }

    public static void Register(LuaState L)
    {
        // Every RegFunction, RegConstant and RegVar call below must sit between BeginClass and
        // EndClass so it lands in the AudioMgr table, which is declared with MonoBehaviour as its
        // base type.
        L.BeginClass(typeof(AudioMgr), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("Init", new LuaCSFunction(AudioMgrWrap.Init));
        L.RegFunction("GetMusicEnabled", new LuaCSFunction(AudioMgrWrap.GetMusicEnabled));
        L.RegFunction("RecycleAudio", new LuaCSFunction(AudioMgrWrap.RecycleAudio));
        L.RegFunction("SetMusicEnabled", new LuaCSFunction(AudioMgrWrap.SetMusicEnabled));
        L.RegFunction("GetSoundEnabled", new LuaCSFunction(AudioMgrWrap.GetSoundEnabled));
        L.RegFunction("SetSoundEnabled", new LuaCSFunction(AudioMgrWrap.SetSoundEnabled));
        L.RegFunction("PlayMusic", new LuaCSFunction(AudioMgrWrap.PlayMusic));
        L.RegFunction("StopMusic", new LuaCSFunction(AudioMgrWrap.StopMusic));
        L.RegFunction("PlaySound", new LuaCSFunction(AudioMgrWrap.PlaySound));
        L.RegFunction("StopSound", new LuaCSFunction(AudioMgrWrap.StopSound));
        L.RegFunction("PlayButtonSound", new LuaCSFunction(AudioMgrWrap.PlayButtonSound));
        // Lua's == on two userdata goes through this callback, so two handles to the same manager
        // compare equal.
        L.RegFunction("__eq", new LuaCSFunction(AudioMgrWrap.op_Equality));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        // Scripts see BGMBegin as a plain number and read it as 10000.
        L.RegConstant("BGMBegin", 10000.0);
        // Only a getter is wired here (the setter is null), and each read fetches the current
        // static Instance anew.
        L.RegVar("Instance", new LuaCSFunction(AudioMgrWrap.get_Instance), null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Init(IntPtr L)
    {
        int result;
        try
        {
            // The count includes the receiver, so the script must call this with colon syntax, as
            // mgr:Init(). A dot call with no receiver fails this check.
            ToLua.CheckArgsCount(L, 1);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            audioMgr.Init();
            // The method pushes nothing, so it reports zero results to Lua.
            result = 0;
        }
        catch (Exception e)
        {
            // The exception is handed to ToLua, and its return value becomes this callback's
            // result, as in every callback below.
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetMusicEnabled(IntPtr L)
    {
        int result;
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            bool value = audioMgr.GetMusicEnabled();
            // One boolean is pushed, and the returned 1 tells Lua that one value is on the stack.
            LuaDLL.lua_pushboolean(L, value);
            result = 1;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int RecycleAudio(IntPtr L)
    {
        int result;
        try
        {
            ToLua.CheckArgsCount(L, 2);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            // The second value must be an AudioIns object. Any other type fails the check before
            // the manager is touched.
            AudioIns ins = (AudioIns)ToLua.CheckObject<AudioIns>(L, 2);
            audioMgr.RecycleAudio(ins);
            result = 0;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int SetMusicEnabled(IntPtr L)
    {
        int result;
        try
        {
            ToLua.CheckArgsCount(L, 2);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            // This must be a real Lua boolean, as in mgr:SetMusicEnabled(false).
            bool enable = LuaDLL.luaL_checkboolean(L, 2);
            audioMgr.SetMusicEnabled(enable);
            result = 0;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetSoundEnabled(IntPtr L)
    {
        int result;
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            bool value = audioMgr.GetSoundEnabled();
            LuaDLL.lua_pushboolean(L, value);
            result = 1;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int SetSoundEnabled(IntPtr L)
    {
        int result;
        try
        {
            ToLua.CheckArgsCount(L, 2);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            bool enable = LuaDLL.luaL_checkboolean(L, 2);
            audioMgr.SetSoundEnabled(enable);
            result = 0;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int PlayMusic(IntPtr L)
    {
        int result;
        try
        {
            // The stack size selects the form of the call. mgr:PlayMusic(3) gives 2 and plays with
            // fade 0.5, while mgr:PlayMusic(3, 1.2) gives 3 and passes 1.2.
            int num = LuaDLL.lua_gettop(L);
            if (num == 2)
            {
                AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
                // The Lua number is cast to int, which truncates toward zero, so 3.7 becomes id 3.
                int bgmId = (int)LuaDLL.luaL_checknumber(L, 2);
                audioMgr.PlayMusic(bgmId, 0.5f);
                result = 0;
            }
            else
            {
                if (num != 3)
                {
                    // Any other count, such as a bare receiver or four values, raises a Lua error
                    // with this message.
                    result = LuaDLL.luaL_throw(L, "invalid arguments to method: AudioMgr.PlayMusic");
                }
                else
                {
                    AudioMgr audioMgr2 = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
                    int bgmId2 = (int)LuaDLL.luaL_checknumber(L, 2);
                    float fadeTime = (float)LuaDLL.luaL_checknumber(L, 3);
                    audioMgr2.PlayMusic(bgmId2, fadeTime);
                    result = 0;
                }
            }
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int StopMusic(IntPtr L)
    {
        int result;
        try
        {
            // A bare mgr:StopMusic() gives a stack size of 1 and uses fade 0.5. mgr:StopMusic(2)
            // gives 2 and passes 2.
            int num = LuaDLL.lua_gettop(L);
            if (num == 1)
            {
                AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
                audioMgr.StopMusic(0.5f);
                result = 0;
            }
            else
            {
                if (num != 2)
                {
                    result = LuaDLL.luaL_throw(L, "invalid arguments to method: AudioMgr.StopMusic");
                }
                else
                {
                    AudioMgr audioMgr2 = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
                    // The fade time is read as a double and narrowed to float.
                    float fadeTime = (float)LuaDLL.luaL_checknumber(L, 2);
                    audioMgr2.StopMusic(fadeTime);
                    result = 0;
                }
            }
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int PlaySound(IntPtr L)
    {
        int result;
        try
        {
            ToLua.CheckArgsCount(L, 2);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            // The id is truncated to int in the same way as the music id.
            int soundId = (int)LuaDLL.luaL_checknumber(L, 2);
            audioMgr.PlaySound(soundId);
            result = 0;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int StopSound(IntPtr L)
    {
        int result;
        try
        {
            ToLua.CheckArgsCount(L, 2);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            // The id is truncated to int, so 5.9 stops sound 5.
            int soundId = (int)LuaDLL.luaL_checknumber(L, 2);
            audioMgr.StopSound(soundId);
            result = 0;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int PlayButtonSound(IntPtr L)
    {
        int result;
        try
        {
            // The receiver is the only argument.
            ToLua.CheckArgsCount(L, 1);
            AudioMgr audioMgr = (AudioMgr)ToLua.CheckObject<AudioMgr>(L, 1);
            audioMgr.PlayButtonSound();
            result = 0;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int op_Equality(IntPtr L)
    {
        int result;
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // ToObject does no type check. If either value is not a UnityEngine.Object, the cast
            // throws and the catch below turns that into a Lua error.
            UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
            UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
            // This uses Unity's overloaded == operator, so a destroyed object compares equal to
            // null rather than by plain reference.
            bool value = x == y;
            LuaDLL.lua_pushboolean(L, value);
            result = 1;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_Instance(IntPtr L)
    {
        int result;
        try
        {
            // Takes no arguments, so no count check. The static instance is pushed as a
            // UnityEngine.Object, and one result is returned.
            ToLua.Push(L, (UnityEngine.Object)AudioMgr.Instance);
            result = 1;
        }
        catch (Exception e)
        {
            result = LuaDLL.toluaL_exception(L, e);
        }
        return result;
    }
}
