using UnityEngine;

/// <summary>
/// Measures the frames per second over each updateInterval.
/// </summary>
public class ShowFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	float fps;
	int frames;
	float time;

	/// <summary>The rate over the last whole interval, 0 until one has passed.</summary>
	public float GetFps()
	{
		return fps;
	}

	void Update()
	{
		frames++;
		time += Time.deltaTime;
		if (time >= updateInterval)
		{
			fps = frames / time;
			frames = 0;
			time = 0;
		}
	}
}
