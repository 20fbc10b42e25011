using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the level, a prefab of platforms (chunks), as an asynchronous load does: OnLevelLoadStarts,
/// the copy, and OnLevelLoadIsDone once the load time has passed.
/// </summary>
public class LevelManager : MonoBehaviour {
	static LevelManager instance;
	public static LevelManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<LevelManager> ();
			}
			return instance;
		}
	}

	public static int currentLevelChunkID;

	public System.Action OnLevelLoadStarts;
	public System.Action OnLevelLoadIsDone;
	public System.Action OnLevelUnload;

	public GameObject levelPrefab;
	// Real time from the start of the load to its end; the first load must end after CarsCannon has
	// subscribed and set the car bodies at 0.1 s, inside its 1.2 s loading screen.
	public float loadTime = 0.5f;

	GameObject level;

	void Start ()
	{
		StartCoroutine (LoadLevelCor ());
	}

	IEnumerator LoadLevelCor ()
	{
		if (OnLevelLoadStarts != null) {
			OnLevelLoadStarts ();
		}
		level = Instantiate (levelPrefab);
		currentLevelChunkID = 0;

		yield return new WaitForSecondsRealtime (loadTime);
		if (OnLevelLoadIsDone != null) {
			OnLevelLoadIsDone ();
		}
	}

	public void ReloadLevel ()
	{
		if (OnLevelUnload != null) {
			OnLevelUnload ();
		}
		Destroy (level);
		StartCoroutine (LoadLevelCor ());
	}

	public void NextChunk ()
	{
		currentLevelChunkID++;
	}
}
