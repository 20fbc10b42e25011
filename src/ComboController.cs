using UnityEngine;

/// <summary>
/// Counts the cars shot in one run of shots; a release, a crash or a win ends it.
/// </summary>
public class ComboController : MonoBehaviour {
	static ComboController instance;
	public static ComboController Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<ComboController> ();
			}
			return instance;
		}
	}

	public int combo;

	public void AddCombo ()
	{
		combo++;
	}

	public void ResetCombo ()
	{
		combo = 0;
	}
}
