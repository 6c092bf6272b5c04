/*
 * Base for scene game modes. Awake registers the mode with the GameManager singleton, and OnEnable
 * and OnDisable call event-binding hooks that are empty here. StartGameMode first looks up missing
 * references and then initialises them, so subclasses add managers in LoadControllers before
 * InitControllers uses them. FinishGameMode raises the static finished event; the started event is
 * raised only where a subclass calls RaiseOnGameModeStarted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ElvaLia
{ 
	public class GameMode : MonoBehaviour 
	{
		[HideInInspector]
		public int GameModeType = 0;
		
		public DataManager DataManager = null;
        public List<string> AtlasToLoad = null;
        public bool ForceDataManagerInit = true;
        public float TrackWidth = 3.0f;

        public static event Action<GameMode> OnGameModeStarted = null;
		public static event Action<GameMode> OnGameModeFinished = null;
		
		protected virtual void Init()
		{	
			Singleton<GameManager>.Instance.ChangeGameMode(this);
		}
		
		protected virtual void Awake()
		{
			Init();
        }

        protected virtual void OnEnable()
        {
            BindEvents();
        }

        protected virtual void OnDisable()
        {
            UnBindEvents();
        }
        
        public virtual void StartGameMode()
		{
            LoadControllers();
            InitControllers();
        }

        public virtual void FinishGameMode()
        {
            RaiseOnGameModeFinished();
        }

        protected virtual void BindEvents()
        {
        }

        protected virtual void UnBindEvents()
        {
        }

        protected virtual void LoadControllers()
        {
            if (this.DataManager == null)
            {
                // Searched only when nothing is assigned; FindObjectOfType returns an active
                // DataManager from the loaded scenes, or null.
                this.DataManager = FindObjectOfType<DataManager>();
            }
        }

        protected virtual void InitControllers()
        {
            if(this.DataManager != null)
            {
                // ForceDataManagerInit is passed straight through to DataManager.Init.
                this.DataManager.Init(ForceDataManagerInit);
            }
        }

        protected virtual void RaiseOnGameModeStarted()
        {
            if (OnGameModeStarted != null)
            {
                OnGameModeStarted(this);
            }
        }

        protected virtual void RaiseOnGameModeFinished()
        {
            if (OnGameModeFinished != null)
            { 
                OnGameModeFinished(this);
            }
        }
	}
}
