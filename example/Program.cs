// The host's part: it builds the scene in code, binds the wraps, hands the camera and the ShowFPS to Lua, runs
// the Lua file named on the command line, then 60 frames of 1/30 s, calling the script's Update after each.
using System;
using LuaInterface;
using UnityEngine;

Camera camera = new Camera();
new ShakeScreen();
ShowFPS fps = new ShowFPS();
LuaState lua = new LuaState();
LuaBinder.Bind(lua);
lua["camera"] = camera;
lua["fps"] = fps;
try
{
	lua.DoFile(args[0]);
	for (int frame = 0; frame < 60; frame++)
	{
		MonoBehaviour.RunFrame(1f / 30);
		lua.DoString("if Update then Update() end");
	}
}
catch (LuaException e)
{
	Console.Error.WriteLine(e.Message);
	return 1;
}
return 0;
