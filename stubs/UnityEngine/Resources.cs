// Stand-in for the engine's Resources, TextAsset and ScriptableObject, only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] data, string name) { this.data = data; this.name = name; }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	/// <summary>
	/// Text data is read from Resources/ beside the program; prefabs are blank templates (cached
	/// per path); art is a blank placeholder named after the asset; a ScriptableObject takes its
	/// data from Resources/&lt;path&gt;.json when shipped, else is blank.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object cached;
			bool prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (cache.TryGetValue(prefab ? path : type.FullName + ":" + path, out cached) || cache.TryGetValue(path, out cached))
			{
				GameObject go = cached as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type) ?? Engine.AddBlank(go, type);
				if (type.IsInstanceOfType(cached)) return cached;
			}
			string file = new[] { ".json", ".txt" }.Select(ext => Path.Combine(Root, path + ext)).FirstOrDefault(File.Exists);
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				if (file != null) return new TextAsset(File.ReadAllBytes(file), name);
				if (type == typeof(TextAsset)) return null;
			}
			if (prefab || type == typeof(Object))
			{
				GameObject go = Engine.Blank(type == typeof(Object) ? typeof(GameObject) : type, name);
				cache[path] = go;
				return type == typeof(GameObject) || type == typeof(Object) ? (Object)go : go.GetComponent(type);
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			// A ScriptableObject's serialized data may be shipped as Resources/<path>.json.
			bool data = file != null && typeof(ScriptableObject).IsAssignableFrom(type);
			Object asset = data ? (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true }) : (Object)Activator.CreateInstance(type);
			asset.name = name;
			if (asset is ScriptableObject) Engine.FillAsset(asset);
			return cache[type.FullName + ":" + path] = asset;
		}

		/// <summary>TextAssets: every .json/.txt file in the folder; other types: none (no assets are shipped).</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(Root, path);
			if (typeof(T) != typeof(TextAsset) || !Directory.Exists(folder)) return new T[0];
			return Directory.GetFiles(folder).Where(f => f.EndsWith(".json") || f.EndsWith(".txt")).OrderBy(f => f)
				.Select(f => (T)(Object)new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f))).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
