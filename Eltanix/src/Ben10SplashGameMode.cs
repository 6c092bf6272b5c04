/*
 * Drives the splash scene's startup: it sets the frame rate, loads sprite atlases once,
 * initialises the core managers and raises the game-mode-started event when the store has loaded.
 * OnEnable calls Init, but IsInitialized stops later calls from doing the work again. After config
 * loading finishes, InitControllersCoroutine brings up the managers one per frame with
 * StoreManager last, and the store-load event then completes the mode.
 */
using UnityEngine;
using ElvaLia;
using System.Collections;
using System.Collections.Generic;

namespace Eltanix
{
	public class Ben10SplashGameMode : SplashGameMode
	{
		public List<SpriteAtlas> RequiredAtlas;
		public List<LoaderSpriteAtlas> LoadAtlas;

		protected bool IsInitialized
		{
			get;
			set;
		}

		/// <summary>
		/// Does not call base.Awake; it only applies the target frame rate.
		/// </summary>
		protected override void Awake()
		{
			Application.targetFrameRate = Ben10GameManager.TARGET_FRAME_RATE;
		}

		protected override void Init()
		{
			if (!IsInitialized)
			{
				LoadRequiredAtlas();

				IsInitialized = true;
				base.Init();
			}
		}

		protected void LoadRequiredAtlas()
		{
			if (RequiredAtlas != null && RequiredAtlas.Count > 0)
			{
				SpriteProvider.Instance.LoadAtlasList(LoadAtlas);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Init();
		}

		protected override void BindEvents()
		{
			base.BindEvents();
			
			StoreManager.OnStoreLoadFinished += HandleOnStoreLoadFinished;
		}
		
		protected override void UnBindEvents()
		{
			StoreManager.OnStoreLoadFinished -= HandleOnStoreLoadFinished;
			
			base.UnBindEvents();
		}

		protected override void InitControllers()
		{
			// The last played level is cleared before any manager starts.
			Ben10GameManager.Instance.Ben10PlayerManager.ClearLastPlayedLevel();
			
			Ben10GameManager.Instance.Init(false);
			Ben10GameManager.Instance.NavigationManager.Init();

			Ben10GameManager.Instance.Ben10ConfigManager.Init(false);
			// DataManager is optional here and is initialised only when assigned.
			if (DataManager != null)
			{
				DataManager.Init(ForceDataManagerInit);
			}

		}
		
		
		protected override void HandleOnConfigLoadFinished(bool success)
		{
			StartCoroutine(InitControllersCoroutine());
		}

		/// <summary>
		/// Empty overrides replace the base handling of local and remote data loads.
		/// </summary>
		protected override void HandleOnLocalDataLoaded(bool success)
		{

		}

		protected override void HandleOnRemoteDataLoaded(bool success)
		{

		}
		
		/// <summary>
		/// Each manager Init is preceded by a wait for the end of the frame, so startup spreads
		/// over several frames.
		/// </summary>
		protected virtual IEnumerator InitControllersCoroutine()
		{
			yield return new WaitForEndOfFrame();
			Ben10GameManager.Instance.LoadingManager.Init();

			
			yield return new WaitForEndOfFrame();
			Ben10GameManager.Instance.Ben10LevelManager.Init();
			
			yield return new WaitForEndOfFrame();
			Ben10GameManager.Instance.Ben10CharacterManager.Init();
			
			yield return new WaitForEndOfFrame();
			Ben10GameManager.Instance.Ben10PlayerManager.Init();
			
			yield return new WaitForEndOfFrame();
			Ben10GameManager.Instance.NotificationManager.Init();
			
			yield return new WaitForEndOfFrame();
			Ben10GameManager.Instance.Ben10AnalyticsManager.Init();
			
			yield return new WaitForEndOfFrame();
			Ben10GameManager.Instance.PopUpManager.Init();
			
			yield return new WaitForEndOfFrame();
			Ben10GameManager.Instance.StoreManager.Init();
			yield return new WaitForEndOfFrame();
		}
		
		/// <summary>
		/// Completes the mode. FinishGameMode is overridden as empty, so the base finish logic does
		/// not run.
		/// </summary>
		protected virtual void HandleOnStoreLoadFinished(bool success)
		{
			RaiseOnGameModeStarted();
			FinishGameMode();
		}

		public override void FinishGameMode()
		{
		}

	}
}
