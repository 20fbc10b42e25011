using UnityEngine;

/// <summary>
/// One platform (chunk) of a level: the queue's spawn point, the barrier, the parking, the organizer
/// at its exit, its obstacles and props, and the points where CoinsController puts its coins.
/// </summary>
public class LevelPlatform : MonoBehaviour {
	public Transform carSpawnPoint;
	public Parking parking;
	public Szlaban szlaban;
	public CarOrganizer carOrganizer;
	public PlatformParticles platformParticles;
	public Transform roadIn;
	public GameObject[] objects;

	// coins on the road, taken by the cars
	public Transform[] coinPointsX1;
	public Transform[] coinPointsX10;
	// coins taken when the platform ends
	public Transform[] chunkEndCoinPoints;

	public void EnableObjects ()
	{
		SetObjectsActive (true);
	}

	public void DisableObjects ()
	{
		SetObjectsActive (false);
	}

	void SetObjectsActive (bool active)
	{
		for (int i = 0; i < objects.Length; i++) {
			objects [i].SetActive (active);
		}
	}

	public bool IsLastChunk ()
	{
		LevelPlatform[] platforms = GetComponentInParent<ScenePrefabsManager> ().levelPlatforms;
		return platforms [platforms.Length - 1] == this;
	}
}
