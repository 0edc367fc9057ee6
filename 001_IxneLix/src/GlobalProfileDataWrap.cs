using System;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// Exposes GlobalProfileData to Lua through the tolua binding. Each static callback finds the
/// instance at stack index 1 and any argument from index 2. It calls the matching C# member, pushes
/// any result and returns how many values it pushed.
/// </summary>
public class GlobalProfileDataWrap
{
	/// <summary>
	/// Every RegFunction and RegVar between BeginClass and EndClass attaches to this class's Lua
	/// table, so a new member must be registered before EndClass runs.
	/// </summary>
	public static void Register(LuaState L)
	{
		// The base is registered as SingletonBase<GlobalProfileData>, so Lua lookups that miss
		// here fall through to whatever that base type has registered.
		L.BeginClass(typeof(GlobalProfileData), typeof(SingletonBase<GlobalProfileData>));
		L.RegFunction("SetLevelData", SetLevelData);
		L.RegFunction("GetData", GetData);
		L.RegFunction("ClearData", ClearData);
		L.RegFunction("GetReplayLogData", GetReplayLogData);
		L.RegFunction("SetReplayLogData", SetReplayLogData);
		L.RegFunction("GetRecoverData", GetRecoverData);
		L.RegFunction("SetRecoverData", SetRecoverData);
		L.RegFunction("GetUseFrontBoosters", GetUseFrontBoosters);
		L.RegFunction("AddUseFrontBooster", AddUseFrontBooster);
		L.RegFunction("RemoveUseFrontBooster", RemoveUseFrontBooster);
		L.RegFunction("ClearUseFrontBoosters", ClearUseFrontBoosters);
		L.RegFunction("GetAwardGoldNum", GetAwardGoldNum);
		// Calling GlobalProfileData.New() in Lua reaches _CreateGlobalProfileData, and tostring on
		// an instance goes through ToLua.op_ToString.
		L.RegFunction("New", _CreateGlobalProfileData);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter and a setter callback, so reading or assigning one of these
		// four names in Lua runs the matching get_ or set_ method below.
		L.RegVar("LevelData", get_LevelData, set_LevelData);
		L.RegVar("ReplayData", get_ReplayData, set_ReplayData);
		L.RegVar("GameState", get_GameState, set_GameState);
		L.RegVar("CurrentLevelName", get_CurrentLevelName, set_CurrentLevelName);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGlobalProfileData(IntPtr L)
	{
		try
		{
			// lua_gettop returns the number of values on this call's stack, which here is the
			// argument count.
			int count = LuaDLL.lua_gettop(L);

			// Only the zero-argument form is accepted, and each call builds a separate instance.
			if (count == 0)
			{
				GlobalProfileData obj = new GlobalProfileData();
				ToLua.PushObject(L, obj);
				// Returning 1 tells Lua that exactly one value, the new object, was pushed.
				return 1;
			}
			else
			{
				// Any argument, as in GlobalProfileData.New(5), ends here as a Lua error carrying
				// this message.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: GlobalProfileData.New");
			}
		}
		catch (Exception e)
		{
			// Managed exceptions are converted into a Lua error here instead of propagating out of
			// the callback into the native Lua runtime.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLevelData(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Overloads are told apart by the type of the value at index 2. The branches are tried
			// in order, so a value that passes both checks goes to the LevelData overload. With
			// one or three arguments neither branch matches and the call falls through to the
			// throw.
			if (count == 2 && TypeChecker.CheckTypes<MatchGame.MatchEditor.LevelData>(L, 2))
			{
				// CheckObject raises a Lua error unless index 1 holds a GlobalProfileData, while
				// index 2 is read with ToObject because its type was already checked above.
				GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
				MatchGame.MatchEditor.LevelData arg0 = (MatchGame.MatchEditor.LevelData)ToLua.ToObject(L, 2);
				obj.SetLevelData(arg0);
				// Returning 0 means no value is pushed for the void call.
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<IxneLix.Common.Config.PBLevelSetting>(L, 2))
			{
				GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
				IxneLix.Common.Config.PBLevelSetting arg0 = (IxneLix.Common.Config.PBLevelSetting)ToLua.ToObject(L, 2);
				obj.SetLevelData(arg0);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: GlobalProfileData.SetLevelData");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetData(IntPtr L)
	{
		try
		{
			// Exactly one value, the instance, must be on the stack, so obj:GetData() works but
			// passing any extra argument raises an error.
			ToLua.CheckArgsCount(L, 1);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			IxneLix.Common.Config.PBLevelSetting o = obj.GetData();
			// The result is pushed as a wrapped object and the 1 returned reports that single
			// value.
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			obj.ClearData();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetReplayLogData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			IxneLix.Common.Config.PBReplayLog o = obj.GetReplayLogData();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetReplayLogData(IntPtr L)
	{
		try
		{
			// Exactly two values are required, and CheckObject at index 2 raises a Lua error when
			// the argument is not a PBReplayLog.
			ToLua.CheckArgsCount(L, 2);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			IxneLix.Common.Config.PBReplayLog arg0 = (IxneLix.Common.Config.PBReplayLog)ToLua.CheckObject<IxneLix.Common.Config.PBReplayLog>(L, 2);
			obj.SetReplayLogData(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRecoverData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			IxneLix.Common.Config.PBRecoverData o = obj.GetRecoverData();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRecoverData(IntPtr L)
	{
		try
		{
			// Follows the same two-argument rule as SetReplayLogData, with index 2 checked as
			// PBRecoverData.
			ToLua.CheckArgsCount(L, 2);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			IxneLix.Common.Config.PBRecoverData arg0 = (IxneLix.Common.Config.PBRecoverData)ToLua.CheckObject<IxneLix.Common.Config.PBRecoverData>(L, 2);
			obj.SetRecoverData(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUseFrontBoosters(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			List<IxneLix.Common.Game.eBoosterType> o = obj.GetUseFrontBoosters();
			// The list is handed to Lua with PushSealed as a List of eBoosterType.
			ToLua.PushSealed(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUseFrontBooster(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			// luaL_checknumber errors on a non-number, and the cast to int truncates toward zero,
			// so 2.9 becomes 2 and -1.5 becomes -1. The booster is passed on as an int, not as an
			// eBoosterType.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.AddUseFrontBooster(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveUseFrontBooster(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			// The argument is read with the same number check and truncation as in
			// AddUseFrontBooster.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.RemoveUseFrontBooster(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearUseFrontBoosters(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			obj.ClearUseFrontBoosters();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAwardGoldNum(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GlobalProfileData obj = (GlobalProfileData)ToLua.CheckObject<GlobalProfileData>(L, 1);
			int o = obj.GetAwardGoldNum();
			// The gold amount is pushed as a Lua integer.
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LevelData(IntPtr L)
	{
		// o is declared outside the try so the catch can pass whatever index 1 held to
		// toluaL_exception, together with the nil-index message.
		object o = null;

		try
		{
			// Getters do no type check on index 1. If it is nil, obj becomes null and the property
			// read throws, which the catch reports as "attempt to index LevelData on a nil value".
			o = ToLua.ToObject(L, 1);
			GlobalProfileData obj = (GlobalProfileData)o;
			MatchGame.MatchEditor.LevelData ret = obj.LevelData;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LevelData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ReplayData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GlobalProfileData obj = (GlobalProfileData)o;
			IxneLix.Common.Config.PBMatch3Replay ret = obj.ReplayData;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ReplayData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GameState(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GlobalProfileData obj = (GlobalProfileData)o;
			GlobalProfileData.PlayState ret = obj.GameState;
			// The PlayState enum value is pushed through ToLua.Push instead of as a plain object.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GameState on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CurrentLevelName(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GlobalProfileData obj = (GlobalProfileData)o;
			string ret = obj.CurrentLevelName;
			// The level name is pushed as a Lua string.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index CurrentLevelName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LevelData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GlobalProfileData obj = (GlobalProfileData)o;
			// Only the new value at index 2 is type-checked. The instance at index 1 is cast
			// unchecked, and a failing cast or a null instance ends in the catch.
			MatchGame.MatchEditor.LevelData arg0 = (MatchGame.MatchEditor.LevelData)ToLua.CheckObject<MatchGame.MatchEditor.LevelData>(L, 2);
			obj.LevelData = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LevelData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ReplayData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GlobalProfileData obj = (GlobalProfileData)o;
			IxneLix.Common.Config.PBMatch3Replay arg0 = (IxneLix.Common.Config.PBMatch3Replay)ToLua.CheckObject<IxneLix.Common.Config.PBMatch3Replay>(L, 2);
			obj.ReplayData = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ReplayData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_GameState(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GlobalProfileData obj = (GlobalProfileData)o;
			// The enum is validated by passing the PlayState type to CheckObject, then unboxed by
			// the cast.
			GlobalProfileData.PlayState arg0 = (GlobalProfileData.PlayState)ToLua.CheckObject(L, 2, typeof(GlobalProfileData.PlayState));
			obj.GameState = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GameState on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CurrentLevelName(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GlobalProfileData obj = (GlobalProfileData)o;
			// CheckString raises a Lua error when index 2 cannot be read as a string.
			string arg0 = ToLua.CheckString(L, 2);
			obj.CurrentLevelName = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index CurrentLevelName on a nil value");
		}
	}
}
