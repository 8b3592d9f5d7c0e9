/*
 * Binds ShakeScreen, a MonoSingleton-derived component, to Lua. Register names its base type so
 * inherited members resolve, then maps StartShake, equality and five fields to static callbacks.
 * Field getters and setters take the instance from stack index 1 without a type check. A nil there
 * surfaces as an exception that is caught and reported with an "attempt to index ... on a nil
 * value" message. StartShake and the setters check their value arguments and raise a Lua error on
 * a wrong type before anything changes. Getters and equality return one value to Lua; the rest
 * return none.
 */
using System;
using LuaInterface;
using Debugger = LuaInterface.Debugger;

public class ShakeScreenWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ShakeScreen), typeof(Game.MonoSingleton<ShakeScreen>), null);
		L.RegFunction("StartShake", new LuaCSFunction(StartShake));
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// RegVar pairs a getter with a setter, so Lua reads and assigns shakeTime like a plain
		// field.
		L.RegVar("shakeTime", new LuaCSFunction(get_shakeTime), new LuaCSFunction(set_shakeTime));
		L.RegVar("frameTime", new LuaCSFunction(get_frameTime), new LuaCSFunction(set_frameTime));
		L.RegVar("shakeDelta", new LuaCSFunction(get_shakeDelta), new LuaCSFunction(set_shakeDelta));
		L.RegVar("cam", new LuaCSFunction(get_cam), new LuaCSFunction(set_cam));
		L.RegVar("isshakeCamera", new LuaCSFunction(get_isshakeCamera), new LuaCSFunction(set_isshakeCamera));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartShake(IntPtr L)
	{
		try
		{
			// The four slots are the ShakeScreen itself, then a Camera and two numbers, passed in
			// that order to StartShake.
			ToLua.CheckArgsCount(L, 4);
			ShakeScreen obj = (ShakeScreen)ToLua.CheckObject<ShakeScreen>(L, 1);
			UnityEngine.Camera arg0 = (UnityEngine.Camera)ToLua.CheckObject(L, 2, typeof(UnityEngine.Camera));
			// Lua numbers arrive as double and are narrowed to float here.
			System.Single arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			System.Single arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
			obj.StartShake(arg0, arg1, arg2);
			return 0;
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
			ToLua.CheckArgsCount(L, 2);
			// Both operands go through UnityEngine.Object's == operator, so a destroyed Unity
			// object compares equal to nil, as it does in C#. An operand that is not a Unity
			// object fails the cast and becomes a Lua error.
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
	static int get_shakeTime(IntPtr L)
	{
		// Declared outside the try so the catch can pass the receiver along and tell whether it
		// was missing.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// A nil receiver leaves o null, and reading the field then throws; the catch turns
			// that into the nil-index error.
			System.Single ret = ((ShakeScreen)o).shakeTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shakeTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_frameTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.Single ret = ((ShakeScreen)o).frameTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index frameTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shakeDelta(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.Single ret = ((ShakeScreen)o).shakeDelta;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shakeDelta on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cam(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Camera ret = ((ShakeScreen)o).cam;
			// Camera is a sealed type, so the sealed-type push is used.
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index cam on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isshakeCamera(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.Boolean ret = ((ShakeScreen)o).isshakeCamera;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isshakeCamera on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shakeTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ShakeScreen obj = (ShakeScreen)o;
			// luaL_checknumber raises a Lua error when the value is not a number, which leaves
			// shakeTime unchanged.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.shakeTime = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shakeTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_frameTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ShakeScreen obj = (ShakeScreen)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.frameTime = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index frameTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shakeDelta(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ShakeScreen obj = (ShakeScreen)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.shakeDelta = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shakeDelta on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cam(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ShakeScreen obj = (ShakeScreen)o;
			// The new value must be a Camera; any other type raises an error before cam is
			// assigned.
			UnityEngine.Camera arg0 = (UnityEngine.Camera)ToLua.CheckObject(L, 2, typeof(UnityEngine.Camera));
			obj.cam = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index cam on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isshakeCamera(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ShakeScreen obj = (ShakeScreen)o;
			// luaL_checkboolean requires a real Lua boolean, so Lua truthiness does not apply and
			// a number or string is rejected.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isshakeCamera = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isshakeCamera on a nil value");
		}
	}

}
