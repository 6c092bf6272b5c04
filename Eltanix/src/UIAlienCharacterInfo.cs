/*
 * Fills an alien card's text fields for one character id: the name comes through the character
 * manager, and the description and skill description come through text keys read from an info set
 * asset loaded from Resources. Every text field is optional, and a field left unassigned keeps its
 * current text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	/// <summary>
	/// An alien's card: its localized name, description and skill description, from the
	/// character manager and the characters' info set.
	/// </summary>
	public class UIAlienCharacterInfo : MonoBehaviour
	{
		public Text NameText;
		public Text DescriptionText;
		public Text SkillDescriptionText;

		public string CharacterId { get; protected set; }

		public virtual void Init(string characterId)
		{
			// CharacterId is stored before any lookup, so it holds the given id even when every
			// text update is skipped.
			CharacterId = characterId;
			Ben10LanguageManager languageManager = Ben10GameManager.Instance.LanguageManager;

			if (NameText != null)
			{
				languageManager.ChangeTextValue(Ben10GameManager.Instance.Ben10CharacterManager.GetNameOfCharacter(characterId), NameText);
			}

			// The info set is loaded on every Init call. When the asset or the character's entry
			// is missing, only the name is set.
			Ben10CharactersDataInfoSet infoSet = Resources.Load<Ben10CharactersDataInfoSet>(UIImproveAlienController.INFO_SET_PATH);
			CharactersDataInfo info = infoSet != null ? infoSet.GetCharacterData(characterId) : null;

			if (info != null)
			{
				if (DescriptionText != null)
				{
					languageManager.ChangeTextValueByTextId(info.CharacterDescriptionKey, DescriptionText);
				}

				if (SkillDescriptionText != null)
				{
					languageManager.ChangeTextValueByTextId(info.CharacterSkillDescriptionKey, SkillDescriptionText);
				}
			}
		}
	}
}
