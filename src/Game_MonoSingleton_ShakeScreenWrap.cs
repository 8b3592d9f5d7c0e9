/*
 * Gives Lua a class whose one field, Instance, pushes the current ShakeScreen singleton, or nil
 * before any wakes; an exception comes back as an error status instead.
 */
using System;
using LuaInterface;
using Debugger = LuaInterface.Debugger;

/// <summary>
/// Binds Game.MonoSingleton&lt;ShakeScreen&gt; for Lua: its read-only Instance, reached through ShakeScreen.
/// </summary>
public class Game_MonoSingleton_ShakeScreenWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Game.MonoSingleton<ShakeScreen>), typeof(UnityEngine.MonoBehaviour), "MonoSingleton_ShakeScreen");
		// Set skips a null setter, so Instance gets no .set entry.
		L.RegVar("Instance", new LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, Game.MonoSingleton<ShakeScreen>.Instance);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
