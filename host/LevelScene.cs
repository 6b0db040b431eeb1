using UnityEngine;

static class LevelScene {
	public static void Build(int level) {
	}
}
