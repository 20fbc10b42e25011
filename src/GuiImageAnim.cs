using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its Image, a dimmer, in and out as GuiRectAnim slides.
/// </summary>
public class GuiImageAnim : GuiRectAnim {
	public float shownAlpha = 0.6f;

	public void ShowWithoutAnim ()
	{
		ShowImmediately ();
	}

	protected override void Apply (float shown)
	{
		Image image = GetComponent<Image> ();
		Color color = image.color;
		color.a = shownAlpha * shown;
		image.color = color;
	}
}
