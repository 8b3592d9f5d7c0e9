-- Uses every binding once and prints what came back; Update runs after each of the host's frames.
local b = SdkBridge.getInstance()
print('PackageJson', b:PackageJson('say "hi"'))
b:CallSdkForLua('{"item":"gem"}', 7, function(a) print('CallSdkForLua answer', a) end)
b:CallSdkForCSharp('buy', 8, function(a) print('CallSdkForCSharp answer', a) end)
b:RemoveSdkCmdForLua(7)
b:CallSdkForCSharp('again', 7)
print('RemoveSdkCmdForLua: the answer to cmd 7 reached no Lua function')

print('IsSupportAppleLogin', SignInWithApple.IsSupportAppleLogin())
SignInWithApple.Login(function(r) print('Login', r) end)
local ui = { name = 'login panel' }
SignInWithApple.Login(SignInWithApple.LuaFunction(function(self, r) print('Login for ' .. self.name, r) end, ui))
print('New', tostring(SignInWithApple.New()))

local s = ShakeScreen.Instance
print('Instance', tostring(s), s == ShakeScreen.Instance)
s:StartShake(camera, 0.5, 0.1)
s.shakeDelta = 0.05
s.frameTime = 0
s.cam = camera
s.isshakeCamera = true
print('shakeTime', s.shakeTime, 'shakeDelta', s.shakeDelta, 'cam', s.cam ~= nil)

fps.updateInterval = 0.25
local frame = 0
function Update()
	frame = frame + 1
	if frame == 1 or frame == 16 then
		print('frame ' .. frame, 'isshakeCamera', s.isshakeCamera, 'shakeTime', s.shakeTime, 'frameTime', s.frameTime)
	elseif frame == 60 then
		print('GetFps', fps:GetFps(), 'updateInterval', fps.updateInterval)
	end
end
