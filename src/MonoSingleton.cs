using UnityEngine;

namespace Game
{
	/// <summary>
	/// Keeps the one T of the scene in Instance, set when it wakes.
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		public static T Instance { get; private set; }

		protected virtual void Awake()
		{
			Instance = (T)this;
		}
	}
}
