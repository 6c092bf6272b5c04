using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Holds the character definitions read from the characters data controller and the player's
	/// progress with each character (experience and level, kept in the player profile).
	/// </summary>
	public class CharacterManager : Singleton<CharacterManager>
	{
		#region Public vars
		/// <summary>
		/// Character definitions by id; null until Init has read the data.
		/// </summary>
		public CharacterListData CharactersData { get; protected set; }

		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// The character the player is playing now, or null outside a run.
		/// </summary>
		public GameCharacter GameCharacterInstance
		{
			get
			{
				GameCharacter character = null;
				PlayerController playerController = Singleton<GameManager>.Instance.PlayerManager.PlayerController;
				if (playerController != null)
				{
					character = playerController.CurrentCharacter;
				}
				return character;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Reads the definitions once, or again when forceLoad is set.
		/// </summary>
		public virtual void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				DataManager dataManager = Singleton<GameManager>.Instance.DataManager;
				if (dataManager != null)
				{
					dataManager.Init(false);
					DataController dataController = dataManager.GetDataController((int)Eltanix.Ben10DataControllerType.Characters);
					if (dataController != null && !string.IsNullOrEmpty(dataController.Data))
					{
						CharactersData = new CharacterListData().Deserialize(dataController.Data);
					}
				}

				IsInitialized = CharactersData != null;
				if (!IsInitialized)
				{
					Debug.LogWarning("[CharacterManager] Unable to load the character data");
				}
			}
		}

		/// <summary>
		/// The player's progress with the character; a character met for the first time is added
		/// to the profile at its first level.
		/// </summary>
		public virtual PlayerCharacterLevelData GetPlayerCharacterLevelData(string characterId)
		{
			return Singleton<GameManager>.Instance.PlayerManager.GetPlayerCharacter(characterId);
		}

		public virtual void SavePlayerCharacterData()
		{
			Singleton<GameManager>.Instance.PlayerManager.SavePlayer();
		}

		public virtual void AddExperience(float experience, string characterId)
		{
			PlayerCharacterLevelData playerCharacter = GetPlayerCharacterLevelData(characterId);
			if (playerCharacter != null)
			{
				playerCharacter.Exp += experience;
				SavePlayerCharacterData();
			}
		}

		/// <summary>
		/// Moves the character to the given level and starts its experience again from zero.
		/// </summary>
		public virtual void GoUpLevel(CharacterLevelData levelData, string characterId)
		{
			PlayerCharacterLevelData playerCharacter = GetPlayerCharacterLevelData(characterId);
			if (playerCharacter != null && levelData != null)
			{
				playerCharacter.Level = levelData.Level;
				playerCharacter.Exp = 0;
				SavePlayerCharacterData();
			}
		}

		/// <summary>
		/// The definition of the level the player has reached with the character, or null.
		/// </summary>
		public virtual CharacterLevelData GetActualLevelData(string id)
		{
			CharacterLevelData result = null;
			PlayerCharacterLevelData playerCharacter = GetPlayerCharacterLevelData(id);
			CharacterData characterData = GetCharacterData(id);
			if (playerCharacter != null && characterData != null)
			{
				result = characterData.Levels.Find(l => l != null && l.Level == playerCharacter.Level);
			}
			return result;
		}

		/// <summary>
		/// The character's level definition at the given position of its level list (0 is the
		/// first level), or null when out of range.
		/// </summary>
		public virtual CharacterLevelData GetLevelData(int level, string id)
		{
			CharacterLevelData result = null;
			CharacterData characterData = GetCharacterData(id);
			if (characterData != null && characterData.Levels != null && level >= 0 && level < characterData.Levels.Count)
			{
				result = characterData.Levels[level];
			}
			return result;
		}
		#endregion

		#region Protected methods
		protected virtual CharacterData GetCharacterData(string id)
		{
			CharacterData characterData = null;
			if (!string.IsNullOrEmpty(id) && CharactersData != null && CharactersData.Characters != null)
			{
				CharactersData.Characters.TryGetValue(id, out characterData);
			}
			return characterData;
		}
		#endregion
	}
}
