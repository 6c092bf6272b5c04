/*
 * One selectable point on a chapter map, tied to a level id. Init reads the level definition and
 * the player's saved result from the GameManager's LevelManager, then finds or creates a
 * MapBaseState. It fills that state with locked, completed and stars, then shows it through the
 * base image, the Button's enabled flag and each road point. Select makes the level current, opens
 * the level info pop-up and raises the static OnMapBaseSelected event. CompareTo lets Map sort
 * bases by LevelId.
 */
using System;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// Represents a point on a map;
    /// </summary>
    public class MapBase : MonoBehaviour, IComparable
    {
        /// <summary>
        /// Static, so one subscription hears selections from every base on any map.
        /// </summary>
        public static event Action<MapBase> OnMapBaseSelected;

        #region Public vars

        public string LevelId;
        public Transform BaseNumber;
        public Transform MapPlayerIndicatorPivot;
        public Image BaseImage;
        public Sprite ImageOn;
        public Sprite ImageOff;
        protected UILevelStarsController LevelStarsController;
        public List<MapRoadPoint> RoadPoints;
        public List<MapBase> PreviousBases;
        public List<MapBase> NextBases;
        public MapBaseState State;

        #endregion

        #region Protected vars

        protected Map ParentMap;
        protected LevelData Level;
        protected PlayerLevelData PlayerLevelData;

        #endregion

        #region Public methods

        public virtual void Init(bool forceInit = false)
        {
            this.Level = Singleton<GameManager>.Instance.LevelManager.GetLevel(this.LevelId);
            this.PlayerLevelData = Singleton<GameManager>.Instance.LevelManager.GetLevelPlayerData(this.LevelId);

            // Needs a Button on the same GameObject; without one, GetComponent returns null and
            // this line throws.
            this.gameObject.GetComponent<Button>().targetGraphic = this.BaseImage;

            this.LoadStars();

            if (this.RoadPoints == null)
            {
                this.RoadPoints = new List<MapRoadPoint>();
            }

            if (this.PreviousBases == null)
            {
                this.PreviousBases = new List<MapBase>();
            }

            if (this.NextBases == null)
            {
                this.NextBases = new List<MapBase>();
            }

            // The state is looked up in the hierarchy first and added to this GameObject only when
            // absent, so every initialized base has one.
            if (this.State == null)
            {
                this.State = GameObjectUtils.GetComponentInHierarchy<MapBaseState>(this.gameObject, true, false);

                if (this.State == null)
                {
                    this.State = this.gameObject.AddComponent<MapBaseState>();
                }

            }
            // LoadState must run before ShowState, which only reads the flags.
            this.LoadState();
            this.ShowState();
        }

        public int CompareTo(object other)
        {
            int delta = 0;
            if (other != null && other is MapBase)
            {
                var otherMapBase = (MapBase)other;
                if (!string.IsNullOrEmpty(otherMapBase.LevelId))
                {
                    if (!string.IsNullOrEmpty(this.LevelId))
                    {
                        // Both ids are present, so the plain string comparison decides;
                        // zero-padded level ids keep numeric order.
                        delta = this.LevelId.CompareTo(otherMapBase.LevelId);
                    }
                    else
                    {
                        // A base with no LevelId sorts ahead of one that has an id.
                        delta = -1;
                    }
                }
                else
                {
                    // When the other base has no LevelId, this base sorts after it whatever its
                    // own id is.
                    delta = 1;
                }
            }
            else
            {
                // A null or non-MapBase argument sorts after this base.
                delta = 1;
            }

            return delta;
        }

        public void SetParentMap(Map parentMap)
        {
            this.ParentMap = parentMap;
        }

        protected void LoadStars()
        {
            if (this.LevelStarsController == null)
            {
                this.LevelStarsController = this.GetComponent<UILevelStarsController>();
            }

            if (this.LevelStarsController != null)
            {
                this.LevelStarsController.LevelId = this.LevelId;
                this.LevelStarsController.Init(true);
            }
        }

        protected void LoadState()
        {
            if (this.State != null)
            {
                bool result = false;
                // A base is marked locked only when its level exists. An unknown LevelId is never
                // locked here, so ShowState shows it as open.
                if (this.Level != null && Ben10GameManager.Instance.Ben10LevelManager.IsLevelLocked(this.LevelId))
                {
                    this.State.IsLocked = true;
                    result = true;
                }

                // Locked bases get zero stars even when saved data exists; otherwise completion
                // means at least one star. Example: saved Stars 2 on an unlocked level gives
                // IsCompleted true.
                if (this.PlayerLevelData != null && !result)
                {
                    this.State.Stars = this.PlayerLevelData.Stars;
                    this.State.IsCompleted = this.State.Stars > 0;
                }
                else
                {
                    this.State.Stars = 0;
                    this.State.IsCompleted = false;
                }
            }
        }

        public void Select()
        {
            // The current level is set before the pop-up opens and before any subscriber is
            // notified.
            Ben10GameManager.Instance.SetCurrentLevel(this.LevelId);
            Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.LevelInfo, true);
            if (OnMapBaseSelected != null)
            {
                OnMapBaseSelected(this);
            }
        }

        public void ShowState()
        {
            if (this.State != null)
            {
                // Completed takes priority over locked, so a completed base is always shown as on
                // and clickable. The Button's enabled flag changes only when BaseImage is set.
                if (this.State.IsCompleted)
                {
                    if (this.BaseImage != null)
                    {
                        this.BaseImage.overrideSprite = this.ImageOn;
                        this.GetComponent<Button>().enabled = true;
                    }
                }
                else
                {
                    if (this.State.IsLocked)
                    {
                        if (this.BaseImage != null)
                        {
                            this.BaseImage.overrideSprite = this.ImageOff;
                            this.GetComponent<Button>().enabled = false;
                        }
                    }
                    else
                    {
                        if (this.BaseImage != null)
                        {
                            this.BaseImage.overrideSprite = this.ImageOn;
                            this.GetComponent<Button>().enabled = true;
                        }
                    }
                }
            }

            // Road points are refreshed even without a BaseImage; a null State skips them.
            this.ShowRoadPoints(this.State);
        }

        public void ShowPlayerIndicator(MapPlayerIndicator playerIndicator)
        {
            // The indicator decides how to move to this base.
            playerIndicator.SetNewTargetBase(this);
        }

        protected void ShowRoadPoints(MapBaseState state)
        {
            if (state != null && this.RoadPoints != null && this.RoadPoints.Count > 0)
            {
                foreach (var roadPoint in this.RoadPoints)
                {
                    if (roadPoint != null)
                    {
                        roadPoint.SetState(state);
                    }
                }
            }
        }

        #endregion  

        /// <summary>
        /// Does nothing when no BaseNumber is assigned.
        /// </summary>
        public void ShowNumber(bool show)
        {
            if (this.BaseNumber != null)
            {
                this.BaseNumber.gameObject.SetActive(show);
            }
        }
    }
}
