/*
 * Component for one chapter map. Init loads its sprite atlas, collects the MapBase components
 * beneath it, sorts them, initializes each one and puts the player indicator on the base whose
 * LevelId matches the next level to play. Bases already in the serialized list are used as they
 * are; only a null or empty list triggers the hierarchy search. OnDestroy calls Clear, which
 * unloads the atlas.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// The Map component created for showing a chapter based on a background map
    /// </summary>
	public class Map : MonoBehaviour
	{
        #region Public vars

        public string Id;
        public List<MapBase> Bases;
        public MapPlayerIndicator PlayerIndicator;
        public SpriteAtlas Atlas;

        #endregion

        #region ManagerStatus Methods

        ////////////////////////////////////////
        // ManagerStatus methods
        ////////////////////////////////////////
        public bool IsInitialized { get; protected set; }

        #endregion

        #region Public methods

        ////////////////////////////////////////
        // Public methods
        ////////////////////////////////////////
        public virtual void Init(bool forceInit = false)
        {
            if (!IsInitialized || forceInit)
            {
                // IsInitialized is set before the bases load, so a repeat Init without forceInit
                // does nothing, even if a later step fails.
                Singleton<SpriteProvider>.Instance.LoadAtlas(this.Atlas, true);
                this.IsInitialized = true;

                // The order matters: bases must be collected before sorting, and sorted before the
                // indicator search walks them in order.
                this.LoadBases();
                this.OrderBases();
                this.InitBases();
                this.ShowPlayerIndicator();
            }
        }

        public void Clear()
        {
            // Skipped when no SpriteProvider instance is available.
            if (Singleton<SpriteProvider>.Instance != null)
            {
                Singleton<SpriteProvider>.Instance.UnloadAtlas(Atlas);
            }
        }

        #endregion

        #region Protected methods

        ////////////////////////////////////////
        // Protected methods
        ////////////////////////////////////////

        protected virtual void LoadBases()
        {
            // A list filled in the inspector skips the search entirely.
            if (this.Bases == null || this.Bases.Count == 0)
            {
                this.Bases = new List<MapBase>();

                var bases = GameObjectUtils.GetComponentsInHierarchy<MapBase>(this.gameObject, true, true);
                if (bases != null && bases.Length > 0)
                {
                    foreach (var mapBase in bases)
                    {
                        this.Bases.Add(mapBase);
                    }
                }
            }
        }

        protected virtual void OrderBases()
        {
            if (this.Bases != null && this.Bases.Count > 0)
            {
                // List.Sort uses MapBase.CompareTo, which compares LevelId strings, so zero-padded
                // ids such as "LVL_0002" sort before "LVL_0010".
                this.Bases.Sort();
            }
        }

        protected virtual void InitBases()
        {
            if (this.Bases != null && this.Bases.Count > 0)
            {
                foreach (var mapBase in this.Bases)
                {
                    if (mapBase != null)
                    {
                        // Forced, so every base rereads its level data and state on each map Init.
                        mapBase.Init(true);
                    }
                }
            }
        }

        protected virtual void ShowPlayerIndicator()
        {
            if (this.PlayerIndicator == null)
            {
                // Falls back to a scene-wide search when no indicator is assigned.
                this.PlayerIndicator = FindObjectOfType<MapPlayerIndicator>();
            }

            if (this.PlayerIndicator != null)
            {
                // Only the first base whose LevelId matches gets the indicator; if none matches,
                // this code does not move it.
                var levelIdPlayerIndicator = Ben10GameManager.Instance.MapManager.GetIndicatorLevelId();
                if (!string.IsNullOrEmpty(levelIdPlayerIndicator) && this.Bases != null && this.Bases.Count > 0)
                {
                    foreach (var mapBase in this.Bases)
                    {
                        if (!string.IsNullOrEmpty(mapBase.LevelId) && levelIdPlayerIndicator.Equals(mapBase.LevelId))
                        {
                            mapBase.ShowPlayerIndicator(this.PlayerIndicator);
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Unity methods

        /// <summary>
        /// Unloads the atlas when the map object is destroyed.
        /// </summary>
        void OnDestroy()
        {
            this.Clear();
        }

        #endregion
	}
}
