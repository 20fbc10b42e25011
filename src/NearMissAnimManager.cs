using UnityEngine;

/// <summary>
/// The near-miss text of a car that passed close to a train. It shows after showDelay, so a crash
/// that follows the near miss a frame or two later can take it back.
/// </summary>
public class NearMissAnimManager : MonoBehaviour {
	static NearMissAnimManager instance;
	public static NearMissAnimManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<NearMissAnimManager> ();
			}
			return instance;
		}
	}

	public GuiRectAnim nearMissAnim;
	public float showDelay = 0.2f;
	public float showTime = 1f;

	public void ShowNearMiss ()
	{
		CancelInvoke ("ShowNow");
		Invoke ("ShowNow", showDelay);
	}

	public void CancelNearMiss ()
	{
		CancelInvoke ("ShowNow");
		nearMissAnim.Hide (null);
	}

	void ShowNow ()
	{
		nearMissAnim.Show (null);
		CancelInvoke ("HideNow");
		Invoke ("HideNow", showTime);
	}

	void HideNow ()
	{
		nearMissAnim.Hide (null);
	}
}
