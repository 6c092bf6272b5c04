using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// A piece of level: a GameObject holding its module objects at the places its data gives.
	/// It spans Length along z from its own position.
	/// </summary>
	public class Module : MonoBehaviour
	{
		[HideInInspector]
		public ModuleData Data = null;
		public ModuleConfig Config = null;

		/// <summary>
		/// Place of the module in its level's sequence; -1 for respawn and alternative modules.
		/// </summary>
		[HideInInspector]
		public int LevelIndex = -1;

		public List<ModuleObjectContainer> Containers = new List<ModuleObjectContainer>();

		public float Length
		{
			get { return Data != null && Data.Length > 0 ? Data.Length : (Config != null ? Config.Length : 0); }
		}

		public float StartZ
		{
			get { return transform.position.z; }
		}

		public float EndZ
		{
			get { return transform.position.z + Length; }
		}

		/// <summary>
		/// Creates a container for every object of the data and fills it, at once or through the
		/// instantiate manager when one is given.
		/// </summary>
		public virtual void Build(ModuleData data, RunnerInstantiateManager instantiateManager)
		{
			Data = data;

			if (Config == null)
			{
				Config = GetComponent<ModuleConfig>();
			}

			for (int i = 0; i < data.Objects.Count; i++)
			{
				GameObject place = new GameObject("MOC_" + i + "_" + data.Objects[i].Id);
				place.transform.SetParent(transform, false);
				place.transform.localPosition = data.Objects[i].Position;

				ModuleObjectContainer container = place.AddComponent<ModuleObjectContainer>();
				container.ModuleObjectId = data.Objects[i].Id;
				Containers.Add(container);

				if (instantiateManager != null)
				{
					instantiateManager.AddToQueue(container);
				}
				else
				{
					container.Spawn(Singleton<GameManager>.Instance.ModuleObjectProvider.GetModuleObject(container.ModuleObjectId));
				}
			}
		}

		public bool Contains(float z)
		{
			return z >= StartZ && z < EndZ;
		}
	}
}
