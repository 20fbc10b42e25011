using UnityEngine;

namespace ParkIt {
	public static class Vibration {
		// a short vibration of the device
		public static void PlaySlightVibe ()
		{
			Handheld.Vibrate ();
		}
	}
}
