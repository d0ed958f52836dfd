using UnityEngine;

/// <summary>
/// Gives the one instance of T, made the first time on a new GameObject kept across scenes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				GameObject singleton = new GameObject (typeof(T).Name);
				instance = singleton.AddComponent<T> ();
				DontDestroyOnLoad (singleton);
			}
			return instance;
		}
	}

}
