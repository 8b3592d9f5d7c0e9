/*
 * Makes SignInWithApple usable from Lua. New builds an instance, while Login and
 * IsSupportAppleLogin are static calls that take no self. LuaFunction converts a Lua function,
 * optionally bound to a table, into the class's LuaFunction delegate type, which Login accepts as
 * its callback. Each callback reports failures as Lua errors.
 */
using System;
using LuaInterface;
using Debugger = LuaInterface.Debugger;

public class SignInWithAppleWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SignInWithApple), typeof(System.Object), null);
		L.RegFunction("Login", new LuaCSFunction(Login));
		L.RegFunction("IsSupportAppleLogin", new LuaCSFunction(IsSupportAppleLogin));
		L.RegFunction("New", new LuaCSFunction(_CreateSignInWithApple));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegFunction("LuaFunction", new LuaCSFunction(SignInWithApple_LuaFunction));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSignInWithApple(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// The constructor takes no arguments, and passing any raises an error rather than
			// being ignored.
			if (count == 0)
			{
				SignInWithApple obj = new SignInWithApple();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SignInWithApple.New");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Login(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Login is static, so slot 1 holds the callback itself rather than an instance.
			SignInWithApple.LuaFunction arg0 = (SignInWithApple.LuaFunction)ToLua.CheckDelegate<SignInWithApple.LuaFunction>(L, 1);
			SignInWithApple.Login(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsSupportAppleLogin(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			System.Boolean o = SignInWithApple.IsSupportAppleLogin();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SignInWithApple_LuaFunction(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Slot 1 must be a Lua function, so a call with no arguments fails here before the
			// count is examined.
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<SignInWithApple.LuaFunction>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				// With two or more arguments, slot 2 must be a table, which is bound to the
				// function as its self; any further arguments are ignored.
				LuaTable arg1 = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<SignInWithApple.LuaFunction>.Create(func, arg1);
				ToLua.Push(L, arg0);
			}

			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
