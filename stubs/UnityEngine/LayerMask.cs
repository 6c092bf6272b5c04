// Stand-in for the engine's LayerMask, only the members this project calls.
using System;

namespace UnityEngine
{
	/// <summary>A bit mask of layers; the layer names are the fixed table of the project's settings.</summary>
	[Serializable]
	public struct LayerMask
	{
		static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Obstacle", "Enemy", "CoinMagnet", "BossTriggers" };

		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layerNames, layerName); }


		public static int GetMask(params string[] layerNames)
		{
			int result = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
					result |= 1 << layer;
			}
			return result;
		}
	}
}
