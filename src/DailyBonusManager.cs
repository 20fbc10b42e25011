using UnityEngine;

/// <summary>
/// The daily bonus: offered once a day, on the first main menu of that day.
/// </summary>
public class DailyBonusManager : MonoBehaviour {
	static DailyBonusManager instance;
	public static DailyBonusManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<DailyBonusManager> ();
			}
			return instance;
		}
	}

	const string lastBonusDateKey = "LastDailyBonusDate";
	public int bonusCoins = 100;

	static string Today {
		get {
			return System.DateTime.Now.ToString ("yyyy-MM-dd");
		}
	}

	public bool TryToShowDailyBonus ()
	{
		if (PlayerPrefs.GetString (lastBonusDateKey) == Today) {
			return false;
		}
		BoardManager.Instance.ShowBoard (BoardManager.Board.dailyBonus);
		return true;
	}

	// collect button of the daily bonus board
	public void Collect ()
	{
		CurrencyManager.Instance.AddCoin (bonusCoins);
		PlayerPrefs.SetString (lastBonusDateKey, Today);
		BonusEffectController.Instance.Show ();
		BoardManager.Instance.ShowBoard (BoardManager.Board.mainMenu);
		// CarsCannon.Start leaves input closed while the bonus is offered
		CarsCannon.Instance.allowInput = true;
	}
}
