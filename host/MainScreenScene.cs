using UnityEngine;

static class MainScreenScene {
	public static void Build() {
	}
}
