/*
 * Describes each character's display data as string keys plus lazily resolved sprites, and stores
 * an array of those entries in a ScriptableObject asset. Each sprite property resolves its key
 * only when first read and caches the result in a protected field, so later reads reuse it. A
 * failed lookup leaves the field null and is retried on the next read. Callers find an entry by id
 * through GetCharacterData and then read its properties.
 */
using UnityEngine;

namespace Eltanix
{
    [System.Serializable]
    public class CharactersDataInfo
    {
        public string CharactedID;
        public string CharacterDescriptionKey;
        public string CharacterSkillDescriptionKey;
        public string CharacterSkillImage;
        public string CharacterGateImage;
        public string CharacterUpgradePose;
        public string CharacterSkillUpgradedImage01;
        [HideInInspector] protected Sprite skillImage;
        [HideInInspector] protected Sprite gateImage;
        [HideInInspector] protected Sprite upgradePoseImage;
        [HideInInspector] protected Sprite skillUpgradedImage01;
        [HideInInspector] public Sprite SkillImage
        {
            get
            {
                // Resolved from the HUD atlas on first read; an empty key skips the lookup and
                // returns null.
                if (this.skillImage == null && !string.IsNullOrEmpty(this.CharacterSkillImage))
                    this.skillImage = Singleton<SpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.HUD, this.CharacterSkillImage);

                return this.skillImage;
            }
        }
        [HideInInspector] public Sprite GateImage { 
            get
            {
                // Same caching pattern, but the key is looked up in the TeamSelection atlas.
                if (this.gateImage == null && !string.IsNullOrEmpty(this.CharacterGateImage))
                    this.gateImage = Singleton<SpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.TeamSelection, this.CharacterGateImage);

                return this.gateImage;
            }
        }
        [HideInInspector] public Sprite UpgradePoseImage { 
            get
            {
                if (this.upgradePoseImage == null && !string.IsNullOrEmpty(this.CharacterUpgradePose))
                {
                    // The key is appended to UPGRADE_POSE_PATH and loaded from a Resources folder,
                    // e.g. "Hero" becomes "UI/CharactersPose/Hero".
                    string _path = Ben10CharactersDataInfoSet.UPGRADE_POSE_PATH + this.CharacterUpgradePose;
                    
                    this.upgradePoseImage = Resources.Load<Sprite>(_path);
                }

                return this.upgradePoseImage;
            }
        }
        [HideInInspector] public Sprite SkillUpgradedImage01 { 
            get
            {
                // No lookup happens here: this returns whatever the backing field holds.
                return this.skillUpgradedImage01;
            }
        }
    }

    [System.Serializable] 
	public class Ben10CharactersDataInfoSet : ScriptableObject 
	{
        public const string UPGRADE_POSE_PATH = "UI/CharactersPose/";
        public CharactersDataInfo[] CharacterInfoDataList;

        /// <summary>
        /// Linear scan returning the first entry whose CharactedID matches exactly (ordinal,
        /// case-sensitive); null when the array is null or empty or has no match.
        /// </summary>
        public CharactersDataInfo GetCharacterData(string characterId)
        {
            CharactersDataInfo data = null;

            if (CharacterInfoDataList != null && CharacterInfoDataList.Length > 0)
            {
                foreach (CharactersDataInfo tmpData in this.CharacterInfoDataList)
                {
                    if (tmpData.CharactedID.Equals(characterId))
                    {
                        data = tmpData;
                        break;
                    }
                }
            }

            return data;
        }
	}
}
