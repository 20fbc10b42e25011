using UnityEngine;

/// <summary>
/// Puts the coins of its pool on the coin points of a platform: at level load on chunks 0 and 1,
/// then two platforms ahead as each platform ends.
/// </summary>
public class CoinsController : MonoBehaviour {
	static CoinsController instance;
	public static CoinsController Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<CoinsController> ();
			}
			return instance;
		}
	}

	// delay of the next chunk-end pickup; from 0 at each platform's end
	public static float pickupDelay;

	public Coin[] coins;

	void Start ()
	{
		LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
		LevelManager.Instance.OnLevelUnload += HandleLevelUnload;
	}

	void HandleLevelLoadIsDone ()
	{
		EnableCoins (0);
		EnableCoins (1);
	}

	void HandleLevelUnload ()
	{
		for (int i = 0; i < coins.Length; i++) {
			coins [i].Hide ();
		}
	}

	public void EnableCoins (int chunkID)
	{
		LevelPlatform platform = FindObjectOfType<ScenePrefabsManager> ().levelPlatforms [chunkID];
		PlaceCoins (platform.coinPointsX1, false, chunkID, false);
		PlaceCoins (platform.coinPointsX10, true, chunkID, false);
		PlaceCoins (platform.chunkEndCoinPoints, false, chunkID, true);
	}

	void PlaceCoins (Transform[] points, bool x10, int chunkID, bool getOnChunkEnd)
	{
		for (int i = 0; i < points.Length; i++) {
			Coin coin = GetFreeCoin ();
			if (coin != null) {
				coin.Init (points [i], x10, chunkID, getOnChunkEnd);
			}
		}
	}

	// a coin still rising after a pickup is not free yet
	Coin GetFreeCoin ()
	{
		for (int i = 0; i < coins.Length; i++) {
			if (!coins [i].used && !coins [i].gameObject.activeSelf) {
				return coins [i];
			}
		}
		return null;
	}

	// hides the coins of the chunk that were not taken
	public void DisableCoins (int chunkID)
	{
		for (int i = 0; i < coins.Length; i++) {
			if (coins [i].used && coins [i].chunkID == chunkID) {
				coins [i].Hide ();
			}
		}
	}
}
