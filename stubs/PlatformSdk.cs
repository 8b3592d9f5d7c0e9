// A plain stand-in of the device's native platform SDK, which can't run here: it answers each command at once,
// through SdkBridge's answer method, with the message it received and the cmd added.
using System.Text.Json.Nodes;

/// <summary>Takes the bridge's commands in the device's place.</summary>
public static class PlatformSdk
{
	public static void Send(string message, int cmd)
	{
		JsonNode answer = JsonNode.Parse(message);
		answer["cmd"] = cmd;
		SdkBridge.getInstance().OnSdkAnswer(answer.ToJsonString());
	}
}
