/*
 * Creates the skybox for a level. The level id is turned into a number, and that number picks a
 * SkyboxType by range. The matching SkyboxData entry then supplies the Resources path of the
 * prefab and the offset to apply. The loaded prefab is instantiated under a shared "_Skybox"
 * container object, which is found by name or created at the root. Entries in SkyboxPaths are
 * matched by type, and the first match wins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
	public class SkyboxProvider : Singleton<SkyboxProvider>
	{
		public const string DEFAULT_SKYBOX_CONTAINER_NAME = "_Skybox";
		public const string DEFAULT_SKYBOX_BASE_PATH = "Skybox/";

		[SerializeField]
		protected string BaseSkyboxPath = DEFAULT_SKYBOX_BASE_PATH;
		public List<SkyboxData> SkyboxPaths;

		public bool IsInitialized
		{
			get;
			protected set;
		}
		
		public virtual void Init(bool forceLoad = true)
		{
			// Only guarantees that SkyboxPaths is non-null so later lookups can iterate it.
			if (!IsInitialized || forceLoad)
			{
				if (SkyboxPaths == null)
				{
					SkyboxPaths = new List<SkyboxData>();
				}
			}
		}

		/// <summary>
		/// Returns null when the type has no data entry or its prefab fails to load; otherwise the
		/// new instance receives the entry's Offset.
		/// </summary>
		public Ben10Skybox GetSkyboxInstance(string levelid)
		{
			Ben10Skybox skybox = null;

			int level = Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(levelid);

		
			SkyboxType type = GetTypeByLevel(level);
			
			Ben10Skybox skyboxPrefab = GetSkyboxPrefabByType(type);
			
			SkyboxData data = GetSkyboxData(type);
			
			if (skyboxPrefab != null && data != null)
			{
				skybox = InstantiateSkybox(skyboxPrefab);
				
				skybox.Offset = data.Offset;
			}
			
			return skybox;
		}
		/// <summary>
		/// Upper bounds are exclusive: level 30 gives Main, 31 gives City, 90 gives Cave and 120
		/// gives CityNight. Levels of 121 and above keep the initial Main value.
		/// </summary>
		public virtual SkyboxType GetTypeByLevel(int level)
		{
			SkyboxType type = SkyboxType.Main;
			
			if (level < 31)
			{
				type = SkyboxType.Main;
			}
			else if (level < 61)
			{
				type = SkyboxType.City;					
			}
			else if (level < 76) //Desert
			{
				type = SkyboxType.Desert;
			}
			else if (level < 91) //cave
			{
				type= SkyboxType.Cave;
			}
			else if (level < 106) //Desert Night
			{
				type = SkyboxType.DesertNight;
			}
			else if (level < 121) // city night
			{
				type = SkyboxType.CityNight;
			}
			return type;
		}
		protected virtual Ben10Skybox InstantiateSkybox(Ben10Skybox prefab)
		{
			Ben10Skybox skyboxInstance = null;
			
			if (prefab != null)
			{
				Transform container = GetSkyboxContainer();
				
				skyboxInstance = (Ben10Skybox) Instantiate(prefab);
				
				// Copying the prefab's name drops the "(Clone)" suffix Unity adds to instances.
				skyboxInstance.name = prefab.name;
				skyboxInstance.transform.parent = container;
			}
			
			return skyboxInstance;
		}
		
		protected virtual Transform GetSkyboxContainer()
		{
			Transform container = null;
			
			// GameObject.Find only matches active objects, so an inactive container leads to a new
			// one being created.
			GameObject containerObject = GameObject.Find(DEFAULT_SKYBOX_CONTAINER_NAME);
			
			if (containerObject == null)
			{
				containerObject = new GameObject();
				
				containerObject.name = DEFAULT_SKYBOX_CONTAINER_NAME;
				// A new container is placed first among the root objects.
				containerObject.transform.SetAsFirstSibling();
			}
			
			container = containerObject.transform;
			
			return container;
		}
		
		public virtual Ben10Skybox GetSkyboxPrefabByType(SkyboxType type)
		{
			Ben10Skybox prefab = null;
			
			string path = GetSkyboxPrefabPath(type);
			
			if (!string.IsNullOrEmpty(path))
			{
				prefab = Resources.Load <Ben10Skybox> (path);
			}
			
			return prefab;
		}
		
		/// <summary>
		/// Returns null when there is no data entry or its Path is empty. Otherwise it prefixes
		/// BaseSkyboxPath, so with the default base a Path of "X" becomes "Skybox/X".
		/// </summary>
		protected virtual string GetSkyboxPrefabPath(SkyboxType type)
		{
			string path = null;
			
			SkyboxData data = GetSkyboxData(type);
			
			
			
			if (data != null)
			{
				if (!string.IsNullOrEmpty(data.Path))
				{
					path = BaseSkyboxPath + data.Path;
				}
			}
			
			return path;
		}
		
		/// <summary>
		/// Scans the list in order and returns the first non-null entry whose Type matches. Later
		/// duplicates are ignored, and null is returned when nothing matches.
		/// </summary>
		protected virtual SkyboxData GetSkyboxData(SkyboxType type)
		{
			SkyboxData data = null;
			
			if (SkyboxPaths != null && SkyboxPaths.Count > 0)
			{
				foreach (SkyboxData skyData in SkyboxPaths)
				{
					if (skyData != null && skyData.Type == type)
					{
						data = skyData;
						break;
					}
				}
			}
			
			return data;
		}
		
		[System.Serializable]
		public class SkyboxData
		{
			public SkyboxType Type;
			public string Path;
			public Vector3 Offset;
		}
	}

}
