// A plain stand-in of the Unity engine with only what the project's code names. A MonoBehaviour gets Awake
// when it is created and Update once a frame; frames run only through MonoBehaviour.RunFrame, so time moves
// only when the host says and every run is repeatable.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object { }

	/// <summary>A script of the scene; the engine calls its Awake and Update by name, as Unity does.</summary>
	public class MonoBehaviour : Object
	{
		static readonly List<MonoBehaviour> scene = new List<MonoBehaviour>();

		public MonoBehaviour()
		{
			scene.Add(this);
			Send("Awake");
		}

		void Send(string message)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}

		/// <summary>Runs one frame of deltaTime seconds: every MonoBehaviour gets Update.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour behaviour in scene.ToArray())
			{
				behaviour.Send("Update");
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		// Seeded, so every run is repeatable.
		static readonly System.Random random = new System.Random(1);

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Camera : Object
	{
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
	}
}
