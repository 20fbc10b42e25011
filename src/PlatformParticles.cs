using UnityEngine;

/// <summary>
/// The celebration effect of a full platform.
/// </summary>
public class PlatformParticles : MonoBehaviour {
	public GameObject particles;
	public float showTime = 2f;

	public void ShowParticles ()
	{
		particles.SetActive (true);
		CancelInvoke ("HideParticles");
		Invoke ("HideParticles", showTime);
	}

	void HideParticles ()
	{
		particles.SetActive (false);
	}
}
