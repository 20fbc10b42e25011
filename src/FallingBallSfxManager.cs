using UnityEngine;

/// <summary>
/// Plays the game's sounds on one AudioSource, and keeps whether the device may vibrate.
/// </summary>
public class FallingBallSfxManager : MonoBehaviour {
	static FallingBallSfxManager instance;
	public static FallingBallSfxManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<FallingBallSfxManager> ();
			}
			return instance;
		}
	}

	public enum ClipType {
		coin,
		shootCar,
	};

	// in the order of ClipType
	public AudioClip[] clips;
	public bool vibrationEnabled = true;

	public void PlaySound (ClipType type, float volume, float pitch)
	{
		AudioSource source = GetComponent<AudioSource> ();
		source.pitch = pitch;
		source.PlayOneShot (clips [(int)type], volume);
	}
}
