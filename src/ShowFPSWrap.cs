/*
 * Exposes the ShowFPS MonoBehaviour to Lua. GetFps returns its current reading as a number,
 * updateInterval can be read and assigned like a field, and __eq compares two instances with
 * Unity's object equality. Any exception inside a callback is raised as a Lua error instead of
 * being thrown into native code.
 */
using System;
using LuaInterface;
using Debugger = LuaInterface.Debugger;

public class ShowFPSWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ShowFPS), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("GetFps", new LuaCSFunction(GetFps));
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("updateInterval", new LuaCSFunction(get_updateInterval), new LuaCSFunction(set_updateInterval));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFps(IntPtr L)
	{
		try
		{
			// Only self is expected. The value from GetFps is pushed as a Lua number, and
			// returning 1 tells Lua one result is waiting.
			ToLua.CheckArgsCount(L, 1);
			ShowFPS obj = (ShowFPS)ToLua.CheckObject<ShowFPS>(L, 1);
			System.Single o = obj.GetFps();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			// A non-Unity operand fails the cast and becomes a Lua error instead of comparing
			// unequal.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_updateInterval(IntPtr L)
	{
		object o = null;

		try
		{
			// There is no type check on self, so a nil receiver throws on the field read and is
			// reported as indexing a nil value.
			o = ToLua.ToObject(L, 1);
			System.Single ret = ((ShowFPS)o).updateInterval;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateInterval on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_updateInterval(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ShowFPS obj = (ShowFPS)o;
			// A value that is not a number raises a Lua error and leaves updateInterval unchanged.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.updateInterval = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index updateInterval on a nil value");
		}
	}

}
