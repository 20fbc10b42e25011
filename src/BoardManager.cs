/*
 * Shows one board at a time from the boards array, hiding the previous one unless the new board
 * sets dontHideOther, and raises OnBoardHide and OnBoardShow around the switch. Instance finds the
 * scene's BoardManager on first use and caches it.
 */
using UnityEngine;

public class BoardManager : MonoBehaviour {
    static BoardManager instance;
    public static BoardManager Instance {
        get {
            if (instance == null) {
                instance = GameObject.FindObjectOfType<BoardManager>();
            }
            return instance;
        }
    }
	
    /// <summary>
    /// Indexed by Board value, so element 0 must be mainMenu through element 9 for loadingAd;
    /// Board.none cannot be passed to ShowBoard because it maps to index -1.
    /// </summary>
    public BoardAnim[] boards;

    public enum Board {
        none = -1,
        mainMenu,
        continueGamePopup,
        shop,
        loadingScreen,
        gameplay,
        resultScreen,
        waitForPM,
        dailyBonus,
        rateMePopup,
        loadingAd,
    };

    /// <summary>
    /// Starts as mainMenu, the enum's zero value, so the first ShowBoard hides boards[0] unless the
    /// new board sets dontHideOther.
    /// </summary>
    Board currentBoard;

    public System.Action<Board> OnBoardShow;
    public System.Action<Board> OnBoardHide;

    public void ShowBoard(Board newBoard) {
        if (currentBoard != Board.none && (!boards[(int)newBoard].dontHideOther))
            boards[(int)currentBoard].Hide();
        if (OnBoardHide != null)
            OnBoardHide(currentBoard);

        currentBoard = newBoard;
        boards[(int)currentBoard].Show();
        if (OnBoardShow != null)
            OnBoardShow(currentBoard);
    }

    public bool CurrentBoardIs(Board board) {
        return board == currentBoard;
    }

    public Board CurrentBoard {
        get { return currentBoard; }
    }

    public void HideControlls() {
        boards[(int)currentBoard].HideControls();
    }

    public void ShowControlls() {
        boards[(int)currentBoard].Show();
    }
}
