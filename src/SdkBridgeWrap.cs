/*
 * Exposes the SdkBridge singleton to Lua. Register builds the class table and binds each Lua name
 * to a static callback. Each callback reads its arguments off the Lua stack, forwards them to
 * SdkBridge and returns how many values it pushed back. For instance calls the SdkBridge object
 * sits at index 1. Any C# exception is caught and handed to toluaL_exception, which raises it as a
 * Lua error instead of letting it escape into native Lua code.
 */
using System;
using LuaInterface;
using Debugger = LuaInterface.Debugger;

public class SdkBridgeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SdkBridge), typeof(System.Object), null);
		L.RegFunction("getInstance", new LuaCSFunction(getInstance));
		L.RegFunction("CallSdkForCSharp", new LuaCSFunction(CallSdkForCSharp));
		L.RegFunction("RemoveSdkCmdForLua", new LuaCSFunction(RemoveSdkCmdForLua));
		L.RegFunction("CallSdkForLua", new LuaCSFunction(CallSdkForLua));
		L.RegFunction("PackageJson", new LuaCSFunction(PackageJson));
		// __tostring lets Lua print an SdkBridge through the shared ToLua formatter.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getInstance(IntPtr L)
	{
		try
		{
			// Zero arguments: getInstance is called on the class, not an instance, so no self sits
			// on the stack.
			ToLua.CheckArgsCount(L, 0);
			SdkBridge o = SdkBridge.getInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallSdkForCSharp(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// With three arguments (self, a string and a number), the method is called without a
			// callback. Four arguments add a C# Action<string> converted from the Lua value. Any
			// other count raises the invalid-arguments error below.
			if (count == 3)
			{
				SdkBridge obj = (SdkBridge)ToLua.CheckObject<SdkBridge>(L, 1);
				System.String arg0 = ToLua.CheckString(L, 2);
				// The Lua number arrives as a double and the cast truncates it toward zero, so 2.9
				// becomes 2.
				int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
				obj.CallSdkForCSharp(arg0, arg1, null);
				return 0;
			}
			if (count == 4)
			{
				SdkBridge obj = (SdkBridge)ToLua.CheckObject<SdkBridge>(L, 1);
				System.String arg0 = ToLua.CheckString(L, 2);
				int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
				System.Action<System.String> arg2 = (System.Action<System.String>)ToLua.CheckDelegate<System.Action<System.String>>(L, 4);
				obj.CallSdkForCSharp(arg0, arg1, arg2);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: SdkBridge.CallSdkForCSharp");
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveSdkCmdForLua(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SdkBridge obj = (SdkBridge)ToLua.CheckObject<SdkBridge>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.RemoveSdkCmdForLua(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallSdkForLua(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			SdkBridge obj = (SdkBridge)ToLua.CheckObject<SdkBridge>(L, 1);
			System.String arg0 = ToLua.CheckString(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			// Here the callback stays a LuaFunction reference instead of being wrapped as a C#
			// delegate, and unlike CallSdkForCSharp it is required.
			LuaInterface.LuaFunction arg2 = ToLua.CheckLuaFunction(L, 4);
			obj.CallSdkForLua(arg0, arg1, arg2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PackageJson(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SdkBridge obj = (SdkBridge)ToLua.CheckObject<SdkBridge>(L, 1);
			System.String arg0 = ToLua.CheckString(L, 2);
			System.String o = obj.PackageJson(arg0);
			// The string returned by PackageJson is pushed as the single result.
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
