// Stand-in for the engine's Material, only the members this project calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the property values set on it; a property exists once a value has been set.
	/// </summary>
	public class Material : Object
	{
		private Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader;

		public Material()
		{
			shader = new Shader();
			shader.name = "Standard";
		}

		public bool HasProperty(string name)
		{
			return properties.ContainsKey(name);
		}

		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) { object value; return properties.TryGetValue(name, out value) && value is Color ? (Color)value : default(Color); }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { object value; return properties.TryGetValue(name, out value) && value is float ? (float)value : 0f; }
	}
}
