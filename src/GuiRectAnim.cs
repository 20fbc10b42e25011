/*
 * Slides an object by a factor from 0 to 1 that Update advances in unscaled time while the
 * component is enabled. Play only sets the direction and the callback, while Finish snaps the
 * factor, disables the component and may switch the object off. Subclasses override Apply, for
 * example to fade alpha.
 */
using UnityEngine;

/// <summary>
/// Slides its object between hiddenPos and shownPos in real time; once hidden with
/// disableObjectOnHide, the object is switched off. The callback runs when the slide ends.
/// </summary>
public class GuiRectAnim : MonoBehaviour {
	public bool disableObjectOnHide;
	public Vector3 hiddenPos;
	public Vector3 shownPos;
	public float speed = 4f;

	float factor;
	bool showing;
	System.Action onDone;

	public void Show (System.Action callback = null)
	{
		gameObject.SetActive (true);
		Play (true, callback);
	}

	public void Hide (System.Action callback = null)
	{
		if (!gameObject.activeInHierarchy) {
			HideImmediately ();
			if (callback != null) {
				callback ();
			}
			return;
		}
		Play (false, callback);
	}

	void Play (bool show, System.Action callback)
	{
		showing = show;
		onDone = callback;
		enabled = true;
	}

	public void ShowImmediately ()
	{
		gameObject.SetActive (true);
		Finish (true);
	}

	public void HideImmediately ()
	{
		Finish (false);
	}

	void Finish (bool show)
	{
		showing = show;
		factor = show ? 1f : 0f;
		Apply (factor);
		enabled = false;
		if (!show && disableObjectOnHide) {
			gameObject.SetActive (false);
		}
	}

	void Update ()
	{
		// With speed 4, a full slide takes 0.25 seconds; Clamp returns exactly 0 or 1 at the ends,
		// so the equality test below can end the slide.
		factor = Mathf.Clamp (factor + (showing ? 1f : -1f) * speed * Time.unscaledDeltaTime, 0f, 1f);
		Apply (factor);
		if (factor == (showing ? 1f : 0f)) {
			System.Action callback = onDone;
			onDone = null;
			Finish (showing);
			if (callback != null) {
				callback ();
			}
		}
	}

	protected virtual void Apply (float shown)
	{
		transform.localPosition = Vector3.Lerp (hiddenPos, shownPos, shown);
	}
}
