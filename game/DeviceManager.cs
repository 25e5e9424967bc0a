/*
 * Holds static CPU and RAM tiers, which Awake sets to Fast and High, and maps the RAM tier to a
 * preload name, giving null for Low.
 */
using UnityEngine;

public class DeviceManager : MonoBehaviour {
	public enum DeviceCPUType { Fast, Medium, Slow };
	public enum DeviceRamType { High, Medium, Low };
	public static DeviceCPUType currentCPUType;
	public static DeviceRamType currentRamType;
	bool forceLowQuality = false;

	// Use this for initialization
	void Awake () {
		currentCPUType = DeviceCPUType.Fast;
		currentRamType = DeviceRamType.High;
	}

	public static string GetPreloadName() {
		switch(currentRamType) {
		case DeviceRamType.Low:
			return null;
		default:
			return "FullPreload";
		}
	}
}
