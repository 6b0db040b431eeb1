using UnityEngine;

static class BriefingScene {
	public static void Build() {
	}
}
