using UnityEngine;

/// <summary>
/// The root of a level: its platforms in the order they are played.
/// </summary>
public class ScenePrefabsManager : MonoBehaviour {
	public LevelPlatform[] levelPlatforms;

	// Platforms from index 2 start with their objects off; CarsCannon turns them on two ahead.
	void Awake ()
	{
		for (int i = 2; i < levelPlatforms.Length; i++) {
			levelPlatforms [i].DisableObjects ();
		}
	}

	public Vector3 GetSceneCenterPos ()
	{
		return Vector3.Lerp (levelPlatforms [0].transform.position, levelPlatforms [levelPlatforms.Length - 1].transform.position, 0.5f);
	}
}
