using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using LuaInterface;

/// <summary>
/// Sends Lua's and C#'s commands to the platform SDK and hands each of its answers to the listeners of the
/// answer's cmd.
/// </summary>
public class SdkBridge
{
	static readonly SdkBridge instance = new SdkBridge();
	readonly Dictionary<int, LuaFunction> luaListeners = new Dictionary<int, LuaFunction>();
	readonly Dictionary<int, Action<string>> csharpListeners = new Dictionary<int, Action<string>>();

	public static SdkBridge getInstance()
	{
		return instance;
	}

	/// <summary>The JSON text the platform SDK gets for a command's argument.</summary>
	public string PackageJson(string param)
	{
		return JsonSerializer.Serialize(new { param });
	}

	public void CallSdkForLua(string argument, int cmd, LuaFunction func)
	{
		RemoveSdkCmdForLua(cmd);
		luaListeners[cmd] = func;
		PlatformSdk.Send(PackageJson(argument), cmd);
	}

	public void CallSdkForCSharp(string argument, int cmd, Action<string> callback)
	{
		csharpListeners[cmd] = callback;
		PlatformSdk.Send(PackageJson(argument), cmd);
	}

	public void RemoveSdkCmdForLua(int cmd)
	{
		if (luaListeners.Remove(cmd, out LuaFunction func))
		{
			func.Dispose();
		}
	}

	/// <summary>The platform SDK's answer to a command; an answer for a cmd that nobody listens to is dropped.</summary>
	public void OnSdkAnswer(string json)
	{
		int cmd = JsonNode.Parse(json)["cmd"].GetValue<int>();
		if (csharpListeners.TryGetValue(cmd, out Action<string> callback))
		{
			callback?.Invoke(json);
		}
		if (luaListeners.TryGetValue(cmd, out LuaFunction func))
		{
			func.Call(json);
		}
	}
}
