// Stand-in for UnityEngine.SceneManagement: loads by name or build index take effect at the end
// of the frame (Host.cs); a scene outside the build list logs an error and loads nothing.
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings => Host.buildList.Length;

		public static Scene GetActiveScene() => new Scene { name = Host.buildList[Host.activeScene], buildIndex = Host.activeScene };

		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

		public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex, sceneBuildIndex.ToString());

		public static AsyncOperation LoadSceneAsync(string sceneName) => Host.RequestScene(Array.IndexOf(Host.buildList, sceneName), sceneName);
	}
}
