/*
 * Enumerations for ad size and placement; FlurryAdSize starts at 1, placement at 0.
 */
using UnityEngine;

public enum FlurryAdSize {
	Top = 1,
	Bottom = 2,
	Fullscreen = 3
}

public enum FlurryAdPlacement {
	BannerBottom = 0,
	BannerTop = 1,
	FullScreen = 2
}
