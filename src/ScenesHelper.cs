using UnityEngine.SceneManagement;

/// <summary>
/// Opens a scene by name and hands one parameter on to it.
/// </summary>
public static class ScenesHelper {

	private static string paramKey = "";
	private static string paramValue = "";

	public static void Load(string scene){
		Load (scene, "", "");
	}

	public static void Load(string scene, string key, string value){
		paramKey = key;
		paramValue = value;
		SceneManager.LoadScene (scene);
	}

	/// <summary>
	/// The value handed to the current scene under key, or "" when none was given.
	/// </summary>
	public static string getParam(string key){
		return key.Equals (paramKey) ? paramValue : "";
	}

}
