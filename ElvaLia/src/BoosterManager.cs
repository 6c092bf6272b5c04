using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Holds the booster catalogue read from the boosters data controller ({"boosters":[{...}]})
	/// and the boosters used in the current run.
	/// </summary>
	public class BoosterManager : Singleton<BoosterManager>
	{
		protected const string TAG_BOOSTERS = "boosters";

		protected List<BoosterData> Boosters = new List<BoosterData>();

		/// <summary>
		/// Boosters used since the last Init, in use order.
		/// </summary>
		public List<BoosterData> ActiveBoosters = new List<BoosterData>();

		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// Reads the catalogue once, or again when forceLoad is set; a forced load also clears the
		/// boosters in use, as at the start of a run.
		/// </summary>
		public virtual void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				Boosters = new List<BoosterData>();
				ActiveBoosters = new List<BoosterData>();
				DataManager dataManager = Singleton<GameManager>.Instance.DataManager;
				if (dataManager != null)
				{
					dataManager.Init(false);
					DataController dataController = dataManager.GetDataController((int)Eltanix.Ben10DataControllerType.Boosters);
					if (dataController != null && !string.IsNullOrEmpty(dataController.Data))
					{
						List<BoosterData> boosters = JsonUtils.DeserializeTaggedList<BoosterData>(TAG_BOOSTERS, dataController.Data, new BoosterData());
						if (boosters != null)
						{
							Boosters = boosters;
						}
					}
					IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown id.
		/// </summary>
		public virtual BoosterData GetBooster(string id)
		{
			BoosterData booster = null;
			if (!string.IsNullOrEmpty(id))
			{
				booster = Boosters.Find(b => b != null && b.Id == id);
			}
			return booster;
		}

		/// <summary>
		/// Puts a known booster in use for the run; unknown ids are ignored.
		/// </summary>
		public virtual void UseBooster(string id)
		{
			BoosterData booster = GetBooster(id);
			if (booster != null)
			{
				ActiveBoosters.Add(booster);
			}
			else
			{
				Debug.LogWarning("[BoosterManager] Unknown booster " + id);
			}
		}
	}
}
