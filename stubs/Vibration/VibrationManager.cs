// Stand-in for the vibration plugin's VibrationManager (the device can't be had here): a vibrator that prints how long it vibrates.
using UnityEngine;

public static class VibrationManager {
	public static bool HasVibrator() {
		return true;
	}

	public static void Vibrate(long milliseconds) {
		Host.Print("[vibrate] " + milliseconds);
	}
}
