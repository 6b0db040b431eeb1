using UnityEngine;

static class SplashScene {
	public static void Build() {
	}
}
