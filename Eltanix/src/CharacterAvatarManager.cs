using UnityEngine;
using System.Collections.Generic;

namespace Eltanix
{
	/// <summary>
	/// Character avatar manager takes de avatars config and create a dictionary for fast access
	/// </summary>
	public class CharacterAvatarManager : Singleton<CharacterAvatarManager> 
	{
		#region members
		
		/// <summary>
		/// Serialized source list; entries that are null or have an empty CharacterId are skipped
		/// when the lookup is built.
		/// </summary>
		public List<CharacterAvatarData> AvatarsData;
		
		/// <summary>
		/// Keyed by CharacterId. If two entries share an id, the later one in AvatarsData wins.
		/// </summary>
		protected Dictionary<string, CharacterAvatarData> Avatars;
		
		#endregion
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Eltanix.CharacterAvatarManager"/> is initialized.
		/// </summary>
		/// <value><c>true</c> if is initialized; otherwise, <c>false</c>.</value>
		public bool IsInitialized { get; protected set; }
		
		#region public methods
		
		/// <summary>
		/// Init the manager
		/// </summary>
		/// <param name="forceInit">If set to <c>true</c> force init.</param>
		public void Init(bool forceInit = false)
		{
			// Without forceInit this runs once. Pass true to rebuild after AvatarsData has changed
			// at runtime.
			if(!IsInitialized || forceInit)
			{
				IsInitialized = true;
				LoadAvatars();
			}
		}
		
		#endregion
		
		#region private and protected methods
		
		/// <summary>
		/// Load the avatars data in a dictionary for fast access
		/// </summary>
		protected void LoadAvatars()
		{
			if(Avatars == null)
			{
				Avatars = new Dictionary<string, CharacterAvatarData>();
			}
			
			// Clearing before refilling keeps a forced re-init from leaving stale ids from an
			// earlier list.
			Avatars.Clear();
			
			if(AvatarsData!=null && AvatarsData.Count>0)
			{
				foreach (CharacterAvatarData avatar in AvatarsData)
				{
					if(avatar!=null && !string.IsNullOrEmpty(avatar.CharacterId))
					{
						// The indexer is used instead of Add so that a duplicate id overwrites
						// rather than throws.
						Avatars[avatar.CharacterId] = avatar;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the avatars data associated with a character Id
		/// </summary>
		/// <returns>The avatars data.</returns>
		/// <param name="characterId">Character identifier.</param>
		public CharacterAvatarData GetAvatarsData (string characterId)
		{
			CharacterAvatarData result = null;
			
			// Returns null for an empty id, for an unknown id, and before Init has built the
			// dictionary.
			if(!string.IsNullOrEmpty(characterId) && 
			   Avatars !=null && Avatars.ContainsKey(characterId))
			{
				result = Avatars[characterId];
			}
			
			return result;
		}
		
		/// <summary>
		/// Returns the avatar sprite of a given character and avatar type
		/// </summary>
		/// <returns>The avatar.</returns>
		/// <param name="characterId">Character identifier.</param>
		/// <param name="avatarType">Avatar type.</param>
		public Sprite GetAvatar (string characterId, CharacterAvatarType avatarType)
		{
			Sprite result = null;
			
			CharacterAvatarData avatarData = GetAvatarsData(characterId);
			
			if(avatarData!=null)
			{
				// The result can still be null if the avatar data has no sprite for this type.
				result = avatarData.GetSprite(avatarType);
			}
			
			return result;
		}
		
		#endregion
	}
}
