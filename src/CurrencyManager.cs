/*
 * Keeps the player's coin total in PlayerPrefs under one key; Coins reads it as 0 when it is
 * unset, and AddCoin writes back the sum.
 */
using UnityEngine;

/// <summary>
/// The player's coins, saved.
/// </summary>
public class CurrencyManager : MonoBehaviour {
	static CurrencyManager instance;
	public static CurrencyManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<CurrencyManager> ();
			}
			return instance;
		}
	}

	const string coinsKey = "Coins";

	public int Coins {
		get {
			return PlayerPrefs.GetInt (coinsKey);
		}
	}

	public void AddCoin (int value)
	{
		PlayerPrefs.SetInt (coinsKey, Coins + value);
	}
}
