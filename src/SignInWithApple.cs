using System.Text.Json;

/// <summary>
/// Lua's way to Sign in with Apple: whether the device offers it, and a login whose result, JSON text with the
/// user's id and identity token or the error, goes to a callback.
/// </summary>
public class SignInWithApple
{
	public delegate void LuaFunction(string result);

	public static bool IsSupportAppleLogin()
	{
		return AppleSignIn.IsSupported();
	}

	public static void Login(LuaFunction callback)
	{
		AppleSignIn.Login(
			(userId, identityToken) => callback(JsonSerializer.Serialize(new { userId, identityToken })),
			error => callback(JsonSerializer.Serialize(new { error })));
	}
}
