using UnityEngine;

/// <summary>
/// Shakes a camera for a time: while it runs the camera's rect jumps to a random offset within shakeDelta
/// every jolt, and at the end it covers the whole screen again.
/// </summary>
public class ShakeScreen : Game.MonoSingleton<ShakeScreen>
{
	const float joltTime = 0.03f;

	public float shakeTime;
	public float frameTime;
	public float shakeDelta;
	public Camera cam;
	public bool isshakeCamera;

	public void StartShake(Camera cam, float time, float delta)
	{
		this.cam = cam;
		shakeTime = time;
		shakeDelta = delta;
		frameTime = 0;
		isshakeCamera = true;
	}

	void Update()
	{
		if (!isshakeCamera)
		{
			return;
		}
		shakeTime -= Time.deltaTime;
		if (shakeTime <= 0)
		{
			cam.rect = new Rect(0, 0, 1, 1);
			isshakeCamera = false;
			return;
		}
		frameTime += Time.deltaTime;
		if (frameTime > joltTime)
		{
			cam.rect = new Rect(Random.Range(-shakeDelta, shakeDelta), Random.Range(-shakeDelta, shakeDelta), 1, 1);
			frameTime = 0;
		}
	}
}
