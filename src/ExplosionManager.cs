/*
 * Shows one shared explosion at a crash position for showTime seconds; a new crash moves it and
 * restarts the hide timer, so an earlier timer cannot cut it short.
 */
using UnityEngine;

/// <summary>
/// The explosion of a crashed car.
/// </summary>
public class ExplosionManager : MonoBehaviour {
	static ExplosionManager instance;
	public static ExplosionManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<ExplosionManager> ();
			}
			return instance;
		}
	}

	public GameObject explosion;
	public float showTime = 1.5f;

	public void ShowExplosion (Vector3 position)
	{
		explosion.transform.position = position;
		explosion.SetActive (true);
		CancelInvoke ("HideExplosion");
		Invoke ("HideExplosion", showTime);
	}

	void HideExplosion ()
	{
		explosion.SetActive (false);
	}
}
