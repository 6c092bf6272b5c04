using System;
using System.Collections.Generic;
using UnityEngine;
using Eltanix;
using Eltanix.TutorialSystem;

namespace ElvaLia
{
	/// <summary>
	/// Keeps one data controller per Ben10DataControllerType, looked up by the type's int id.
	/// </summary>
	public class DataManager : MonoBehaviour
	{
		protected Dictionary<int, DataController> dataControllers = new Dictionary<int, DataController>();

		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// Creates the controllers and loads their data; runs once unless forceInit is set, which
		/// loads every controller again.
		/// </summary>
		public virtual void Init(bool forceInit = false)
		{
			if (!IsInitialized || forceInit)
			{
				dataControllers.Clear();

				foreach (Ben10DataControllerType type in Enum.GetValues(typeof(Ben10DataControllerType)))
				{
					DataController controller = CreateDataController(type);
					controller.Init(type);
					dataControllers[(int)type] = controller;
				}

				IsInitialized = true;
			}
		}

		/// <summary>
		/// The controller of the given Ben10DataControllerType id, or null when there is none.
		/// </summary>
		public DataController GetDataController(int controllerType)
		{
			DataController controller = null;
			dataControllers.TryGetValue(controllerType, out controller);
			return controller;
		}

		/// <summary>
		/// Replaces the data of the given controller with the serialized object and saves it.
		/// </summary>
		public void SaveNewDataByController<T>(int controllerType, T data) where T : ISerializableObject<T>
		{
			DataController controller = GetDataController(controllerType);
			if (controller != null)
			{
				controller.SetNewData<T>(data);
				controller.SaveData();
			}
		}

		/// <summary>
		/// The controller class of each type; types without a class of their own get a plain
		/// DataController.
		/// </summary>
		protected virtual DataController CreateDataController(Ben10DataControllerType type)
		{
			switch (type)
			{
				case Ben10DataControllerType.GameSettings:
					return new Ben10GameSettingsDataController();
				case Ben10DataControllerType.Tutorials:
					return new TutorialDataController();
				case Ben10DataControllerType.Omnitrix:
					return new OmnitrixDataController();
				case Ben10DataControllerType.Chests:
					return new ChestDataController();
				case Ben10DataControllerType.LevelChests:
					return new LevelChestDataController();
				case Ben10DataControllerType.Archievements:
					return new ArchievementsDataController();
				default:
					return new DataController();
			}
		}
	}
}
