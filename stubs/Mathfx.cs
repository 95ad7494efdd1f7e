// Stand-in for the Mathfx easing helpers, on floats, with t held to 0..1.
using UnityEngine;

public static class Mathfx {
	public static float Lerp(float start, float end, float t) {
		t = Mathf.Clamp01(t);
		return start + (end - start) * t;
	}

	// Eased in and out
	public static float Hermite(float start, float end, float t) {
		t = Mathf.Clamp01(t);
		return Lerp(start, end, t * t * (3f - 2f * t));
	}
}
