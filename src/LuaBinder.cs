using LuaInterface;

/// <summary>
/// The start of the bindings: registers every wrap, a base type's before its subclass's.
/// </summary>
public static class LuaBinder
{
	public static void Bind(LuaState L)
	{
		SdkBridgeWrap.Register(L);
		Game_MonoSingleton_ShakeScreenWrap.Register(L);
		ShakeScreenWrap.Register(L);
		ShowFPSWrap.Register(L);
		SignInWithAppleWrap.Register(L);
	}
}
