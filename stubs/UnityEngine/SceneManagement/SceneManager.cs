// Stand-in for the engine's SceneManager and Scene, only the members this project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<int, KeyValuePair<string, Action>> builders = new Dictionary<int, KeyValuePair<string, Action>>();
		static Scene active = new Scene { buildIndex = -1, name = "" };
		static int pending = -1;
		static AsyncOperation pendingOperation;

		/// <summary>The start registers, for each build index, the scene's name and the builder that creates its root objects.</summary>
		public static void Register(int buildIndex, string name, Action builder)
		{
			builders[buildIndex] = new KeyValuePair<string, Action>(name, builder);
		}

		public static Scene GetActiveScene() { return active; }

		/// <summary>As in the engine, the load happens at the start of the next frame.</summary>
		public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
		public static void LoadScene(string sceneName)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> b in builders)
				if (b.Value.Key == sceneName) { LoadScene(b.Key); return; }
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}

		/// <summary>Loads on the next frame; the operation is done once the scene is built.</summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			if (!builders.ContainsKey(sceneBuildIndex))
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			pending = sceneBuildIndex;
			return pendingOperation = new AsyncOperation();
		}

		/// <summary>Applies a requested load: destroys the scene's objects (except those kept) and builds the new scene.</summary>
		internal static void ApplyPending()
		{
			if (pending < 0) return;
			int index = pending;
			AsyncOperation operation = pendingOperation;
			pending = -1;
			Engine.ClearScene();
			active = new Scene { buildIndex = index, name = builders[index].Key };
			Engine.BuildScene(builders[index].Value);
			operation.isDone = true;
		}
	}
}
