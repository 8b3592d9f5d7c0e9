// A plain stand-in of the device's Sign in with Apple service: it says that it is offered and answers every
// login with one fixed test user.
using System;

/// <summary>Signs in in the device's place.</summary>
public static class AppleSignIn
{
	public static bool IsSupported() => true;

	public static void Login(Action<string, string> onSuccess, Action<string> onError)
	{
		onSuccess("test-user", "test-identity-token");
	}
}
