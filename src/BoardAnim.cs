/*
 * Groups a board's GUI animators into three sets and drives them together, with or without
 * animation, and records whether the board is up in isShown. Awake marks every animator to
 * deactivate its object when hidden and then hides the board at once, so each board starts hidden.
 * BoardManager calls Show and Hide on the board at an enum index and reads dontHideOther to decide
 * whether the previous board stays up.
 */
using UnityEngine;

public class BoardAnim : MonoBehaviour {

    /// <summary>
    /// When true, BoardManager.ShowBoard leaves the current board visible while this one is shown.
    /// </summary>
    public bool dontHideOther;

    public GuiRectAnim[] guiRectAnims;
    public GuiImageAnim[] guiImageAnims;
    /// <summary>
    /// Controls are kept in their own set so HideControls can hide them while the rest of the board
    /// stays visible.
    /// </summary>
    public GuiRectAnim[] controllsAnims;

    public bool isShown;

    void Awake() {
        for (int i = 0; i < guiRectAnims.Length; i++) {
            guiRectAnims[i].disableObjectOnHide = true;
        }

        for (int i = 0; i < guiImageAnims.Length; i++) {
            guiImageAnims[i].disableObjectOnHide = true;
        }

        for (int i = 0; i < controllsAnims.Length; i++) {
            controllsAnims[i].disableObjectOnHide = true;
        }
		HideImmediately();
    }

    public void Show() {
        isShown = true;
        for (int i = 0; i < guiRectAnims.Length; i++) {
            guiRectAnims[i].Show();
        }

        for (int i = 0; i < guiImageAnims.Length; i++) {
            guiImageAnims[i].Show();
        }

        for (int i = 0; i < controllsAnims.Length; i++) {
            controllsAnims[i].Show();
        }
    }

    public void Hide() {
        isShown = false;
        for (int i = 0; i < guiRectAnims.Length; i++) {
            guiRectAnims[i].Hide();
        }

        for (int i = 0; i < guiImageAnims.Length; i++) {
            guiImageAnims[i].Hide();
        }

        for (int i = 0; i < controllsAnims.Length; i++) {
            controllsAnims[i].Hide();
        }
    }

    public void ShowWithoutAnim() {
        isShown = true;
        for (int i = 0; i < guiRectAnims.Length; i++) {
            guiRectAnims[i].ShowImmediately();
        }

        for (int i = 0; i < guiImageAnims.Length; i++) {
            guiImageAnims[i].ShowWithoutAnim();
        }

        for (int i = 0; i < controllsAnims.Length; i++) {
            controllsAnims[i].ShowImmediately();
        }
    }

    public void HideImmediately() {
        isShown = false;
        for (int i = 0; i < guiRectAnims.Length; i++) {
            guiRectAnims[i].HideImmediately();
        }

        for (int i = 0; i < guiImageAnims.Length; i++) {
            guiImageAnims[i].HideImmediately();
        }

        for (int i = 0; i < controllsAnims.Length; i++) {
            controllsAnims[i].HideImmediately();
        }
    }

    public void HideControls() {
        for (int i = 0; i < controllsAnims.Length; i++) {
            controllsAnims[i].Hide();
        }
    }

    public void HideControlsImmediately() {
        for (int i = 0; i < controllsAnims.Length; i++) {
            controllsAnims[i].HideImmediately();
        }
    }
	
	/// <summary>
	/// Animates out the rect and control animators but leaves the image animators as they are, so
	/// images stay visible even though isShown becomes false.
	/// </summary>
	public void HideWithoutDimmers() {
		isShown = false;
		for (int i = 0; i < guiRectAnims.Length; i++) {
			guiRectAnims[i].Hide();
		}
		
		for (int i = 0; i < controllsAnims.Length; i++) {
			controllsAnims[i].Hide();
		}
	}
}
