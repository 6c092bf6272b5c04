/*
 * FromData and ToData move every field between this component and a PlayerData record; ToData gets
 * its record from CreateDataInstance, which a subclass can override to return a derived record
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// The player's profile as a component: the fields of PlayerData, copied from and to the data
	/// record that is saved.
	/// </summary>
	public class Player : MonoBehaviour, ISerializableComponent<PlayerData>
	{
		#region Public Variables

		public string Id;
		public string Name;
		public string ShortName;
		public float SoftCoins;
		public float HardCoins;
		public float Lives;
		/// <summary>
		/// The lists start empty so a player never loaded from data can be added to at once;
		/// FromData replaces them with the record's own lists.
		/// </summary>
		public List<string> Team = new List<string>();
		public List<PlayerCharacterLevelData> Characters = new List<PlayerCharacterLevelData>();
		public List<PlayerAchievementData> Achievements = new List<PlayerAchievementData>();
		public List<PlayerCollectibleItemData> Inventory = new List<PlayerCollectibleItemData>();
		public List<PlayerBoosterData> Boosters = new List<PlayerBoosterData>();
		public List<PlayerLevelData> Levels = new List<PlayerLevelData>();

		#endregion

		#region ISerializableComponent

		/// <summary>
		/// Takes the record's values; a null record leaves the player as it is.
		/// </summary>
		public virtual void FromData(PlayerData data)
		{
			if (data != null)
			{
				Id = data.Id;
				Name = data.Name;
				ShortName = data.ShortName;
				SoftCoins = data.SoftCoins;
				HardCoins = data.HardCoins;
				Lives = data.Lives;
				// The record's lists are taken by reference, not copied, so later changes to this
				// player's lists also change that record.
				Team = data.Team;
				Characters = data.Characters;
				Achievements = data.Achievements;
				Inventory = data.Inventory;
				Boosters = data.Boosters;
				Levels = data.Levels;
			}
		}

		public virtual PlayerData ToData()
		{
			// A fresh record each call, but its lists are this player's own list objects, so the
			// record and the component share them.
			PlayerData data = CreateDataInstance();
			data.Id = Id;
			data.Name = Name;
			data.ShortName = ShortName;
			data.SoftCoins = SoftCoins;
			data.HardCoins = HardCoins;
			data.Lives = Lives;
			data.Team = Team;
			data.Characters = Characters;
			data.Achievements = Achievements;
			data.Inventory = Inventory;
			data.Boosters = Boosters;
			data.Levels = Levels;
			return data;
		}

		public virtual PlayerData CreateDataInstance()
		{
			return new PlayerData();
		}

		#endregion
	}
}
