using UnityEngine;

/// <summary>
/// The run: started from the main menu, over when a car crashes, continued from the popup, won when
/// the last platform is full; restarted from the popup or the result screen.
/// </summary>
public class GameManager : MonoBehaviour {
	static GameManager instance;
	public static GameManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<GameManager> ();
			}
			return instance;
		}
	}

	public System.Action OnGameRun;
	public System.Action OnGameOver;
	public System.Action OnGameContinue;
	public System.Action OnGameWin;
	public System.Action OnStartTransitToAnotherPlatform;

	public bool gameIsRunning;
	public bool gameWin;
	public bool transitionToAnotherPlatform;

	// play button of the main menu
	public void Play ()
	{
		BoardManager.Instance.ShowBoard (BoardManager.Board.gameplay);
		gameIsRunning = true;
		if (OnGameRun != null) {
			OnGameRun ();
		}
	}

	// continue button of the popup
	public void Continue ()
	{
		BoardManager.Instance.ShowBoard (BoardManager.Board.gameplay);
		gameIsRunning = true;
		if (OnGameContinue != null) {
			OnGameContinue ();
		}
	}

	// restart button of the popup and the result screen
	public void Restart ()
	{
		LevelManager.Instance.ReloadLevel ();
		gameWin = false;
		BoardManager.Instance.ShowBoard (BoardManager.Board.mainMenu);
	}

	public void GameOver ()
	{
		gameIsRunning = false;
		if (OnGameOver != null) {
			OnGameOver ();
		}
		BoardManager.Instance.ShowBoard (BoardManager.Board.continueGamePopup);
	}

	public void StartTransitToAnotherPlatform ()
	{
		transitionToAnotherPlatform = true;
		// chunk-end coins of this platform queue up their pickups from here
		CoinsController.pickupDelay = 0f;
		if (OnStartTransitToAnotherPlatform != null) {
			OnStartTransitToAnotherPlatform ();
		}
	}

	public void EndTransitToAnotherPlatform ()
	{
		transitionToAnotherPlatform = false;
		if (CarsCannon.Instance.LastChunk ()) {
			gameWin = true;
			gameIsRunning = false;
			if (OnGameWin != null) {
				OnGameWin ();
			}
			BoardManager.Instance.ShowBoard (BoardManager.Board.resultScreen);
		}
	}
}
