using UnityEngine;

/// <summary>
/// The barrier at the entry of a platform: its bar goes up while cars are shot.
/// </summary>
public class Szlaban : MonoBehaviour {
	public Transform bar;
	public bool isOpen;

	public void Open ()
	{
		isOpen = true;
		bar.localRotation = Quaternion.Euler (0, 0, 80);
	}

	public void Close ()
	{
		isOpen = false;
		bar.localRotation = Quaternion.identity;
	}
}
