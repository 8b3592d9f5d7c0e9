/*
 * Each test builds a fresh LuaState with the fails helper, hands C# objects over as globals, and
 * runs Lua chunks whose failed asserts leave DoString as a LuaException. Time moves only through
 * RunFrame, so frame counts give known values. Outside the LuaState, SdkBridge's listeners, every
 * MonoBehaviour created and ShakeScreen.Instance carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the bindings as the host does: a LuaState, LuaBinder.Bind, and Lua chunks that assert on what came
/// back. The tests share one class, so xunit runs them one at a time: the scene and the singletons are
/// process-wide.
/// </summary>
public class BindingTests
{
	static LuaState NewState()
	{
		LuaState lua = new LuaState();
		LuaBinder.Bind(lua);
		// fails passes only if f, called under pcall with the given arguments, raised an error
		// whose text contains message as plain text, not as a pattern.
		lua.DoString(@"function fails(message, f, ...)
			local ok, e = pcall(f, ...)
			assert(not ok and e:find(message, 1, true), tostring(e))
		end");
		return lua;
	}

	static void Frames(int count, float deltaTime)
	{
		for (int frame = 0; frame < count; frame++)
		{
			MonoBehaviour.RunFrame(deltaTime);
		}
	}

	[Fact]
	public void BadArgumentsAndNilReceiversAreLuaErrors()
	{
		LuaState lua = NewState();
		lua["fps"] = new ShowFPS();
		lua.DoString(@"local b = SdkBridge.getInstance()
			fails('2 arguments expected, got 1', b.PackageJson, b)
			fails('bad argument #2 (string expected, got table)', b.PackageJson, b, {})
			fails('bad argument #1 (SdkBridge expected, got userdata)', b.PackageJson, fps, 'x')
			fails('attempt to index shakeTime on a nil value', function() return ShakeScreen.shakeTime end)
			fails('attempt to index shakeTime on a nil value', function() ShakeScreen.shakeTime = 1 end)
			fails('field or property speed does not exist', function() fps.speed = 1 end)");
		// Without pcall the error leaves DoString as a LuaException; error at level 2 can put a
		// position before the text, hence Contains.
		LuaException e = Assert.Throws<LuaException>(() => lua.DoString("SdkBridge.getInstance():PackageJson()"));
		Assert.Contains("2 arguments expected, got 1", e.Message);
	}

	[Fact]
	public void ObjectsCompareAndPrintThroughTheirClass()
	{
		new ShakeScreen();
		LuaState lua = NewState();
		lua["fps"] = new ShowFPS();
		lua.DoString(@"local s = ShakeScreen.Instance
			assert(s == ShakeScreen.Instance and s ~= fps)
			assert(tostring(s) == 'ShakeScreen' and tostring(fps) == 'ShowFPS')");
	}

	[Fact]
	public void SdkBridgeSendsCommandsAndHandsBackTheAnswers()
	{
		List<string> answers = new List<string>();
		LuaState lua = NewState();
		lua["collect"] = new Action<string>(answers.Add);
		lua.DoString(@"local b, got = SdkBridge.getInstance(), {}
			b:CallSdkForLua('{""item"":""gem""}', 7, function(a) got[7] = a end)
			assert(got[7]:find('""cmd"":7', 1, true) and got[7]:find('gem', 1, true), got[7])
			b:CallSdkForCSharp('buy', 8, function(a) got[8] = a end)
			assert(got[8]:find('""cmd"":8', 1, true) and got[8]:find('buy', 1, true), got[8])
			b:CallSdkForCSharp(b:PackageJson('say ""hi"" \\'), 9, collect)
			fails('invalid arguments to method: SdkBridge.CallSdkForCSharp', b.CallSdkForCSharp, b, 'x')");
		JsonNode answer = JsonNode.Parse(answers.Single());
		Assert.Equal(9, (int)answer["cmd"]);
		// The text was packaged twice, in Lua and again inside CallSdkForCSharp, so param is
		// parsed once more to get the quotes and backslash back unchanged.
		Assert.Equal("say \"hi\" \\", (string)JsonNode.Parse((string)answer["param"])["param"]);
	}

	[Fact]
	public void SdkBridgeReplacesAndRemovesLuaListeners()
	{
		// 'a' reaches the first function, so first = 1; 'b' disposes it, so second = 1; 'c' passes
		// no callback, yet its answer still reaches the Lua listener, so second = 2; the second
		// remove finds nothing, and 'd' finds no Lua listener.
		NewState().DoString(@"local b, first, second = SdkBridge.getInstance(), 0, 0
			b:CallSdkForLua('a', 7, function() first = first + 1 end)
			b:CallSdkForLua('b', 7, function() second = second + 1 end)
			b:CallSdkForCSharp('c', 7)
			b:RemoveSdkCmdForLua(7)
			b:RemoveSdkCmdForLua(7)
			b:CallSdkForCSharp('d', 7)
			assert(first == 1 and second == 2, first .. ' ' .. second)");
	}

	[Fact]
	public void ShakeScreenMovesTheCameraWithinDeltaThenRestoresIt()
	{
		Camera camera = new Camera();
		new ShakeScreen();
		LuaState lua = NewState();
		lua["camera"] = camera;
		lua.DoString(@"s = ShakeScreen.Instance
			s:StartShake(camera, 0.5, 0.1)
			s.shakeDelta = 0.05
			assert(math.abs(s.shakeDelta - 0.05) < 1e-6 and s.cam ~= nil)
			fails('bad argument #2 (boolean expected, got number)', function() s.isshakeCamera = 1 end)");
		// Each 1/30 s frame passes the 0.03 s jolt time, so the rect moves every frame; 14 frames
		// leave about 0.033 s of shaking.
		for (int frame = 0; frame < 14; frame++)
		{
			lua.DoString("shakeTime = s.shakeTime");
			MonoBehaviour.RunFrame(1f / 30);
			lua.DoString("assert(s.isshakeCamera and s.shakeTime < shakeTime)");
			Assert.NotEqual(new Rect(0, 0, 1, 1), camera.rect);
			Assert.InRange(camera.rect.x, -0.05f, 0.05f);
			Assert.InRange(camera.rect.y, -0.05f, 0.05f);
		}
		// Frame 15 brings shakeTime to about zero, where float rounding decides; frame 16 surely
		// ends the shake and restores the full rect.
		Frames(2, 1f / 30);
		lua.DoString("assert(not s.isshakeCamera)");
		Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
	}

	[Fact]
	public void ShowFPSMeasuresTheRateOverItsInterval()
	{
		LuaState lua = NewState();
		lua["fps"] = new ShowFPS();
		lua.DoString("fps.updateInterval = 0.25 assert(fps:GetFps() == 0) fails('1 arguments expected, got 2', fps.GetFps, fps, 1)");
		// 8 of these frames, 0.267 s, first pass the 0.25 s interval: 8 / 0.267 = 30; the 9th
		// starts the next interval.
		Frames(9, 1f / 30);
		lua.DoString("assert(math.abs(fps:GetFps() - 30) < 1e-3, fps:GetFps())");
		// The next interval mixes the leftover 1/30 s frame with 1/60 s ones and gives under 60;
		// 32 frames reach an interval of only 1/60 s frames, which gives 60 whichever frame closes
		// it.
		Frames(32, 1f / 60);
		lua.DoString("assert(math.abs(fps:GetFps() - 60) < 1e-3, fps:GetFps())");
	}

	[Fact]
	public void SignInWithAppleHandsTheLoginResultToTheCallback()
	{
		// Made through the delegate type with ui, the second callback gets ui before the result,
		// as DelegateTraits puts a self table first in each call.
		NewState().DoString(@"assert(SignInWithApple.IsSupportAppleLogin() == true)
			local got, ui, me
			SignInWithApple.Login(function(r) got = r end)
			assert(got:find('""userId""', 1, true) and got:find('""identityToken""', 1, true), got)
			ui = {}
			SignInWithApple.Login(SignInWithApple.LuaFunction(function(self, r) me, got = self, r end, ui))
			assert(me == ui and got:find('""userId""', 1, true))
			fails('bad argument #1 (function expected, got number)', SignInWithApple.LuaFunction, 1)
			fails('invalid arguments to ctor method: SignInWithApple.New', SignInWithApple.New, 1)
			assert(tostring(SignInWithApple.New()) == 'SignInWithApple')");
	}
}
