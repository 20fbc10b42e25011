// Stand-in for the ad banner plug-in (outside code), not the plug-in: no ad is loaded or shown, and
// BannerIsShown stays false unless a test sets it.
using UnityEngine;

public class BannerController : MonoBehaviour {
	static BannerController instance;
	public static BannerController Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<BannerController> ();
			}
			return instance;
		}
	}

	public bool BannerIsShown { get; set; }
}
