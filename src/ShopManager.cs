using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car bodies bought in the shop: body 0 is always unlocked, the others once saved as unlocked.
/// Hands the scene's car to CarsCannon, which pools copies of it.
/// </summary>
public class ShopManager : MonoBehaviour {
	static ShopManager instance;
	public static ShopManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<ShopManager> ();
			}
			return instance;
		}
	}

	public GameObject carObject;

	List<int> unlockedCarIDs = new List<int> ();

	void Awake ()
	{
		CarsCannon.Instance.firstCarObject = carObject;
	}

	public void UpdateUnlockedItems ()
	{
		unlockedCarIDs.Clear ();
		int bodiesCount = carObject.GetComponent<Car> ().body.childCount;
		for (int i = 0; i < bodiesCount; i++) {
			if (i == 0 || PlayerPrefs.GetInt ("CarUnlocked" + i) == 1) {
				unlockedCarIDs.Add (i);
			}
		}
	}

	public int GetUnlockedRandomCarID ()
	{
		return unlockedCarIDs [Random.Range (0, unlockedCarIDs.Count)];
	}
}
