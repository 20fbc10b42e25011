// The start: builds the scene, then reads the player's commands, one a line, and prints after each
// what the screen shows, read from the game's own objects.
using System;
using System.Globalization;
using UnityEngine;

static class Program {
	/// <summary>
	/// Each command is either a single word or a word and one argument.
	/// </summary>
	const string Usage = "commands: wait S | tap | hold S | press play|continue|restart|bonus";

	static void Main ()
	{
		var scene = new GameScene ();
		Console.WriteLine (Usage);
		Console.WriteLine (Status (scene));
		string line;
		// The loop ends when ReadLine returns null at the end of input.
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			float seconds = 0f;
			// The second word must parse as an invariant float of at least 0; for example, "wait
			// 1.5" gives 1.5, while "wait -1" or "wait 1,5" falls through to the usage text.
			bool timed = words.Length == 2 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f;
			if (words.Length == 2 && words [0] == "wait" && timed) {
				Engine.Run (seconds);
			} else if (words.Length == 2 && words [0] == "hold" && timed) {
				scene.Hold (seconds);
			} else if (words.Length == 1 && words [0] == "tap") {
				scene.Tap ();
			} else if (words.Length == 2 && words [0] == "press") {
				if (!scene.Press (words [1])) {
					Console.WriteLine ("no " + words [1] + " button on this board");
					// A refused press prints the reason but no status line.
					continue;
				}
			} else {
				// A blank line prints nothing; any other unknown line prints the usage again.
				if (words.Length > 0) {
					Console.WriteLine (Usage);
				}
				continue;
			}
			Console.WriteLine (Status (scene));
		}
	}

	static string Status (GameScene scene)
	{
		int parked = 0;
		// A car counts as parked when its waitForExit is set.
		for (int i = 0; i < scene.cannon.transform.childCount; i++) {
			Car car = scene.cannon.transform.GetChild (i).GetComponent<Car> ();
			if (car != null && car.waitForExit) {
				parked++;
			}
		}
		GameManager game = GameManager.Instance;
		// The chunk index passes the last platform once the level is won, so the shown platform is
		// capped: chunk 3 shows as 3/3.
		return string.Format ("t={0:0.00}s board={1} platform={2}/{3} parked={4} coins={5} run={6} win={7} input={8}",
			Time.time, BoardManager.Instance.CurrentBoard, Math.Min (LevelManager.currentLevelChunkID + 1, GameScene.PlatformsCount),
			GameScene.PlatformsCount, parked, CurrencyManager.Instance.Coins, game.gameIsRunning ? "on" : "off",
			game.gameWin ? "yes" : "no", scene.cannon.allowInput ? "open" : "closed");
	}
}
