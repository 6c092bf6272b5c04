/*
 * Shows the avatars recommended for the current level. The level id comes from the game manager,
 * and the recommended ids come from the level manager. Each recommended alien that is not in the
 * config's not-allowed list is written into the AvatarList slot at its own list position. With no
 * recommendations, the label, the container and this object are all hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
    
namespace Eltanix
{
    public class UIRecomendedTeamController : UIBaseController
    {
        public string LevelId { get; set; }
        public List<UIHUDAlien> AvatarList;
        protected List<string> RecommendedAliens;

        public GameObject TextRecommended;
        public GameObject RecommendedAlienContainer;

        #region External Events

        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);
            // The object is switched on first, and LoadAvatarSprite turns it off again when there
            // is nothing to recommend.
            base.gameObject.SetActive(true);
            TextRecommended.SetActive(true);
            InitRecommendedAliensList();            
            LoadAvatarSprite();
        }

        public override void InitControllers(bool forceLoad = false)
        {
        }

        #endregion

        #region Internal Methods

        protected void InitRecommendedAliensList()
        {
            LevelId = Ben10GameManager.Instance.GetCurrentLevelId();
            RecommendedAliens = Ben10GameManager.Instance.Ben10LevelManager.GetRecommendedCharactersByLevel(LevelId);
        }

        protected void LoadAvatarSprite()
        {
            // AvatarList needs at least as many entries as RecommendedAliens, because slots are
            // picked by list position.
            if (RecommendedAliens != null && RecommendedAliens.Count > 0)
            {
                RecommendedAlienContainer.SetActive(true);
                List<string> AliensNotAllowed = Ben10ConfigManager.Instance.AliensConfig.AliensNotAllowed();

                // Every slot's sprite is cleared first, so a slot whose alien is not allowed stays
                // blank instead of showing a previous avatar.
                ClearRecommendeAlien();

                foreach (string alien in RecommendedAliens)
                {
                    if (!AliensNotAllowed.Contains(alien))
                    {
                        // IndexOf returns the first match, so a duplicated alien id writes into
                        // the same slot again. Its later position stays cleared.
                        int index = RecommendedAliens.IndexOf(alien);
                        AvatarList[index].CharacterDataId = alien;
                        AvatarList[index].Init(true);
                    }
                }
            }
            else
            {
                TextRecommended.SetActive(false);
                base.gameObject.SetActive(false);
                RecommendedAlienContainer.SetActive(false);
            }
        }

        protected void ClearRecommendeAlien()
        {
            foreach (var avatar in AvatarList)
            {
                avatar.Avatar.Avatar.overrideSprite = null;
            }
        }

        #endregion
    }
}
