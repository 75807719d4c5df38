using UnityEngine;

// The LoadScene scene (loading screen with a tip and the percent) as its scene file holds it.
public static class LoadSceneBuilder
{
	public static void Build()
	{
		GameObject canvas = LevelSceneBuilder.UI("Canvas", null);
		GameObject loadScene = new GameObject("LoadScene");
		LoadScene scene = loadScene.AddComponent<LoadScene>();
		scene.DataManagerPrefab = LevelSceneBuilder.DataManagerPrefab();
		scene.labelInfo = LevelSceneBuilder.Label("labelInfo", canvas.transform);
		scene.labelLoading = LevelSceneBuilder.Label("labelLoading", canvas.transform);
		scene.labelPercent = LevelSceneBuilder.Label("labelPercent", canvas.transform);
		scene.ImageBlackBackground = LevelSceneBuilder.BlackBackground(canvas.transform);
	}
}
