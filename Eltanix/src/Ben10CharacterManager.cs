/*
 * Specialises the shared character manager. It stores each character's experience and level in
 * player data and saves after every change. It reads level definitions from CharactersData and
 * adjusts the live character's attack and defense. The Instance property replaces the base
 * singleton with this subclass on the same GameObject when needed. It treats the first inventory
 * entry as the equipped item, as CheckItemEquiped does in the game character, so
 * RestoreBaseAttackAndDefense can take back a defense bonus.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;
using System;

namespace Eltanix
{	
	public class Ben10CharacterManager : CharacterManager 
	{
		public static new Ben10CharacterManager Instance
		{
			get
			{
				// Resolves again whenever the cached instance is missing or is only a plain
				// CharacterManager.
				if(_instance == null || !(_instance is Ben10CharacterManager))
				{
					CharacterManager instance = Singleton<CharacterManager>.Instance;
					
					if(!(instance is Ben10CharacterManager))
					{
						GameObject gameObject = ((Component)instance).gameObject;
						// When the existing singleton is only the base type, a Ben10 component is
						// added beside it. Every other CharacterManager found is disabled so only
						// the new one stays active, and the GameObject is renamed to mark the
						// replacement.
						Ben10CharacterManager manager = gameObject.AddComponent<Ben10CharacterManager>();
						RestoreFromPreviousInstance(manager);
						Singleton<CharacterManager>._instance = manager;
						((Component)Singleton<CharacterManager>._instance).gameObject.name = "(s) " +  typeof(Ben10CharacterManager);
					}
					else
					{
						Singleton<CharacterManager>._instance = instance;
					}
				}
				return (Ben10CharacterManager)Singleton<CharacterManager>._instance;
			}
		}
		
		#region public methods

		public override void AddExperience(float experience, string characterId)
		{
			// Experience only accumulates here, with no level-up check; GoUpLevel is what resets
			// it.
			GetPlayerCharacterLevelData(characterId).Exp += experience;
			
			SavePlayerCharacterData();
		}
		
		public override void GoUpLevel(CharacterLevelData LevelData, string characterId)
		{
			// Example: a character at level 2 with 80 exp moving to a level-3 entry ends with
			// Level 3 and Exp 0, saved at once.
			GetPlayerCharacterLevelData(characterId).Exp = 0;
			GetPlayerCharacterLevelData(characterId).Level = LevelData.Level;  
			
			SavePlayerCharacterData();
		}
		
		public override CharacterLevelData GetActualLevelData(string id)
		{
			CharacterLevelData result = null;
			
			if(CharactersData != null && CharactersData.Characters != null 
			   && !string.IsNullOrEmpty(id) && CharactersData.Characters.ContainsKey(id))
			{
				CharacterData characterData = CharactersData.Characters[id];
				
				if(characterData != null  && characterData.Levels != null && characterData.Levels.Count > 0 
				   && GetPlayerCharacterLevelData(id) != null)
				{
					// The stored player level is read as 1-based against the 0-based Levels list,
					// so a stored level of 1 selects Levels[0]. The result is null when the id,
					// the data or the player's level entry is missing.
					result = CharactersData.Characters[id].Levels[GetPlayerCharacterLevelData(id).Level-1];
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Return the associated CharacterLevel object with the given level of a character
		/// </summary>
		public override CharacterLevelData GetLevelData(int level, string id)
		{
			CharacterLevelData result = null;
			
			int characterLevel =level; 
			
			// Unlike GetActualLevelData, level is used directly as the list index. Example: with 5
			// entries, level 4 returns Levels[4], while level 5 or a negative level returns null.
			if(characterLevel >= 0 &&
			   !string.IsNullOrEmpty(id) && 
			   CharactersData != null && CharactersData.Characters != null && CharactersData.Characters.ContainsKey(id))
			{
				CharacterData characterData = CharactersData.Characters[id];
				
				if(characterData != null  && characterData.Levels != null && characterLevel < characterData.Levels.Count)
				{
					result = characterData.Levels[characterLevel];
				}
			}
			
			return result;
		}
		
		public override void SavePlayerCharacterData()
		{
			base.SavePlayerCharacterData();
		}
		
		#endregion

		#region private and protected methds

		protected static void RestoreFromPreviousInstance(Ben10CharacterManager managerToRestore)
		{
			if(managerToRestore!=null)
			{
				
				// Other managers are disabled rather than destroyed, which stops their Unity
				// updates but leaves their GameObjects in place.
				CharacterManager[] managers = GameObject.FindObjectsOfType<CharacterManager>();
				
				if(managers!=null && managers.Length>0)
				{
					foreach (CharacterManager manager in managers) 
					{
						if(manager!=null && !manager.Equals(managerToRestore))
						{
							manager.enabled = false;
						}
					}
				}
			}
		}


		public virtual void AddAttackPointsToCharacter(int quantity) {

			if(GameCharacterInstance!=null)
			{
				
				// There is no clamp. Example: Attack 5 with quantity -2 becomes 3. Negative
				// quantities remove points, as RestoreBaseAttackAndDefense does for defense.
				int currentAttack = GameCharacterInstance.Level.Attack + quantity;
				
				GameCharacterInstance.Level.Attack = currentAttack;
			}
		}

		public virtual void AddDefensePointsToCharacter(int quantity) {
			
			if(GameCharacterInstance!=null)
			{
				
				int currentDefense = GameCharacterInstance.Level.Defense;
				int newDefense = currentDefense + quantity;
				
				GameCharacterInstance.Level.Defense = newDefense;
			}
		}

		public string GetNameOfCharacter(string AlienId)
		{
			// The stored Name is a text key, which the language manager turns into display text.
			string idName = CharactersData.Characters[AlienId].Name;
			string characterName = Ben10GameManager.Instance.LanguageManager.GetTextValue(idName);

			return characterName;
		}

		public virtual void RestoreBaseAttackAndDefense()
		{
			
			List<string> characterInventory = 
				Ben10GameManager.Instance.PlayerManager.GetPlayerCharacter(this.GameCharacterInstance.Id).Inventory;
			
			
			// Only the first inventory slot counts as equipped, and only a Defense item is
			// reversed, by adding the negative of its quantity.
			if(characterInventory!=null && characterInventory.Count>0)
			{
				ItemData item = Singleton<ItemsManager>.Instance.GetItem(characterInventory[0]);
				if(item!=null)
				{
					if(item.Type == (int)ItemType.Defense)
					{
						AddDefensePointsToCharacter(-item.Quantity);
					}
				}
			}
		}
		

		public virtual int GetMaxCharacterLevel(string characterId){

			// Levels count starts in 0
			int result = -1;
			
			if(!string.IsNullOrEmpty(characterId) && CharactersData != null)
			{
				CharacterData characterData = CharactersData.Characters[characterId];
				
				if(characterData!=null)
				{
					// Returns the number of level entries, so five entries give 5. The result
					// stays -1 when the id is empty or CharactersData is null.
					result = characterData.Levels.Count;
				}
				
			}
			
			return result;
		}
		#endregion
	}
}
