// Stand-in for the engine's Material, only the members this project calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the property values set on it; a property exists once a value has been set.
	/// </summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Shader shader;

		public Material()
		{
			shader = new Shader();
			shader.name = "Standard";
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}

		public bool HasProperty(string name)
		{
			return colors.ContainsKey(name) || floats.ContainsKey(name);
		}

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color value; colors.TryGetValue(name, out value); return value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float value; floats.TryGetValue(name, out value); return value; }
	}
}
