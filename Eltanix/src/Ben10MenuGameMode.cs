/*
 * Runs the main-menu game mode: it starts the menu music, initialises the shared managers and
 * brings up the main-menu HUD once loading completes. Startup is driven by events. After config
 * loading finishes, InitControllersCoroutine initialises the managers one at a time, with
 * StoreManager last. When store loading finishes, HandleOnStoreLoadFinished idles the player,
 * locates or creates the HUDs, shows the main menu, applies the initial data and raises the
 * game-mode-started event. ShowMainMenu, HideMainMenu, FinishGameMode and the store handler share
 * the two HUD fields, and a null field means that HUD must be found or instantiated again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	public class Ben10MenuGameMode : GameMode
	{
		/// <summary>
		/// Raised by RestorePlayerLives only after the lives have been refilled and the purchase
		/// popup shown.
		/// </summary>
		public static event Action OnLivesRestored;

		/// <summary>
		/// If left unassigned in the inspector, LoadControllers fills it from the game manager.
		/// </summary>
		public TapToRunController TapToRunController;
		public AudioClip GameModeAudioClip;

		/// <summary>
		/// Cleared by ShowMainMenu once it hides the gameplay HUD, and by FinishGameMode.
		/// </summary>
		public UIWindowController UIHUDGameplay;
		public UIWindowController UIHUDMainMenu;

		public List<LoaderSpriteAtlas> LoadAtlas;

		[Header("Default Ambient Settings")]
		public Color CharactersAmbientColor = Color.white;
		/// <summary>
		/// Shader property that ApplyAmbientColor writes; materials without it are skipped, and an
		/// empty name turns the step off.
		/// </summary>
		public string CharactersAmbientColorMaterialParameterName = "_AmbientColor";
		public bool ApplyAmbientColorToCharacters;
		public List<Material> CharacterMaterials;

		/// <summary>
		/// Overrides without calling base.Awake, so the base class's Awake logic does not run for
		/// this mode.
		/// </summary>
		protected override void Awake()
		{
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void Init()
		{
			// Game Mode Theme
			if (GameModeAudioClip != null)
			{
				SoundEffect audioClip = new SoundEffect(GameModeAudioClip);
				// Set before registering so the registered sound repeats while it plays.
				audioClip.loop = true;

				Ben10GameManager.Instance.SoundManager.RegisterSound(audioClip, true);
				Ben10GameManager.Instance.SoundManager.PlayMusic(GameModeAudioClip.name, false, 2.0f, 2.0f);
			}
			
			// Hands this mode to the game manager as the active mode after the theme has started.
			Ben10GameManager.Instance.ChangeGameMode(this);
		}

		protected override void BindEvents()
		{
			base.BindEvents();
			// Config completion starts the staged manager initialisation; store completion
			// finishes startup by showing the menu.
			ConfigManager.OnConfigLoadFinished += HandleOnConfigLoadFinished;
			StoreManager.OnStoreLoadFinished += HandleOnStoreLoadFinished;
		}

		protected override void UnBindEvents()
		{
			// Unsubscribes its own handlers before the base class, in reverse order of BindEvents.
			ConfigManager.OnConfigLoadFinished -= HandleOnConfigLoadFinished;
			StoreManager.OnStoreLoadFinished -= HandleOnStoreLoadFinished;
			base.UnBindEvents();
		}

		protected override void LoadControllers()
		{
			base.LoadControllers();

			if (TapToRunController == null)
			{
				TapToRunController = Ben10GameManager.Instance.TapToRunController;
			}
		}

		/// <summary>
		/// The game manager and navigation are initialised before base.InitControllers, and the
		/// loading, config and sound managers after it; the remaining managers wait for config
		/// loading to finish.
		/// </summary>
		protected override void InitControllers()
		{
			Ben10GameManager.Instance.Init(false);

			Ben10GameManager.Instance.NavigationManager.Init();

			base.InitControllers();

			Ben10GameManager.Instance.LoadingManager.Init();
			Ben10GameManager.Instance.Ben10ConfigManager.Init(false);
			Ben10GameManager.Instance.SoundManager.Init();
		}
		
		public override void StartGameMode()
		{
			base.StartGameMode();


			// Game Mode Theme
			if (GameModeAudioClip != null)
			{
				SoundEffect audioClip = new SoundEffect(GameModeAudioClip);
				audioClip.loop = true;

				Ben10GameManager.Instance.SoundManager.RegisterSound(audioClip, true);
				Ben10GameManager.Instance.SoundManager.PlayMusic(GameModeAudioClip.name, false, 2.0f, 2.0f);
			}

			ApplyAmbientColor();

			// Clears the stored previous-popup key only when the active mode is the menu type.
			if (Ben10GameManager.Instance.CurrentGameMode.GameModeType == (int)Ben10GameModeType.Menu)
			{
				PlayerPrefs.SetString("PREVIOUS_POPUP", string.Empty);
			}

			if (LoadAtlas != null)
			{
				SpriteProvider.Instance.LoadAtlasList(LoadAtlas);
			}

			// Cached popups are dropped before UnloadUnusedAssets runs, so any assets only they
			// referenced can be released in the same pass.
			Ben10PopUpManager.Instance.ClearCache();
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		public override void FinishGameMode()
		{
			base.FinishGameMode();

			// Dropping the references makes the next ShowMainMenu or store-load handler find or
			// instantiate the HUDs again.
			UIHUDGameplay = null;
			UIHUDMainMenu = null;
		}

		public void HideMainMenu()
		{
			if (UIHUDMainMenu != null)
			{
				UIHUDMainMenu.Close(false);
			}
		}

		/// <summary>
		/// Hides the gameplay HUD and shows the main menu. An active gameplay HUD closes and is
		/// deactivated in the close callback; an inactive one is deactivated at once. The main menu
		/// is instantiated when missing and re-initialised on every call. It is opened only when
		/// inactive or when forceShow is true; an already active menu stays as it is without
		/// replaying Open.
		/// </summary>
		public void ShowMainMenu( bool forceShow = false )
		{
			if (UIHUDGameplay != null)
			{
				if (UIHUDGameplay.isActiveAndEnabled)
				{
					UIHUDGameplay.Close( false, (controller) =>
					                       {
											UIHUDGameplay.gameObject.SetActive(false);
						                });
				}
				else
				{
					UIHUDGameplay.gameObject.SetActive(false);
				}

				UIHUDGameplay = null;
			}

			if (UIHUDMainMenu == null)
			{
				UIHUDMainMenu = HUDInstancer.InstantiateMainMenu();
			}

			if (UIHUDMainMenu != null)
			{
				UIHUDMainMenu.Init(false);

				if (!UIHUDMainMenu.isActiveAndEnabled || forceShow)
				{
					UIHUDMainMenu.gameObject.SetActive(true);
					UIHUDMainMenu.Open(false);
				}
				else
				{
					UIHUDMainMenu.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Runs one manager Init per step and waits for the end of the frame after each, spreading
		/// startup over several frames. The order sets which managers are ready before the next one
		/// starts, for example the player manager before LoadLastPlayedLevel, with StoreManager
		/// last. TapToRunController is skipped when null.
		/// </summary>
		protected virtual IEnumerator InitControllersCoroutine()
		{
			Ben10GameManager.Instance.PopUpManager.Init(false);
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.Ben10LevelManager.Init(false);
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.MissionManager.Init(false);
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.UITutorialsManager.Init();
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.MapManager.Init(false);
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.ItemsManager.Init(false);
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.CharacterManager.Init(false);
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.CharacterAvatarManager.Init(false);
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.OmnitrixManager.Init(false);
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.Ben10PlayerManager.Init();
			yield return new WaitForEndOfFrame();

			Ben10GameManager.Instance.LoadLastPlayedLevel();
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.ExperienceManager.Init();
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.NotificationManager.Init();
			yield return new WaitForEndOfFrame();
			
			Ben10GameManager.Instance.DailyChallengeManager.Init();
			yield return new WaitForEndOfFrame();

			Ben10GameManager.Instance.ArchievementManager.Init();
			yield return new WaitForEndOfFrame();

			Ben10GameManager.Instance.EventsManager.Init();
			yield return new WaitForEndOfFrame();

			if (TapToRunController != null)
			{
				TapToRunController.Init();
				yield return new WaitForEndOfFrame();
			}

			Ben10GameManager.Instance.Ben10AnalyticsManager.Init();
			yield return new WaitForEndOfFrame();

			Ben10GameManager.Instance.StoreManager.Init(false);
			yield return new WaitForEndOfFrame();
		}
		
		protected virtual void HandleOnConfigLoadFinished(bool success)
		{
			// Starts a new coroutine each time the event fires, whether loading succeeded or not.
			StartCoroutine(InitControllersCoroutine());
		}
		
		/// <summary>
		/// Ignores success. It sets the player to idle, then looks for HUDs already in the scene
		/// before ShowMainMenu would instantiate a new main menu.
		/// </summary>
		protected virtual void HandleOnStoreLoadFinished(bool success)
		{
			// Player Idle State
			Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ChangeState((int)Ben10PlayerStateEnum.Idle);

			//Current Main Menu
			if (UIHUDMainMenu == null)
			{
				UIHUDMainMenu = GameObject.FindObjectOfType<UIHUDMenu>();
			}

			if (UIHUDGameplay == null)
			{
				UIHUDGameplay = GameObject.FindObjectOfType<UIHUDGameplay>();
			}
			//Main Menu
			ShowMainMenu();

			// Initial data and cleanup are applied after the menu is shown, and the started event
			// is raised last.
			Ben10GameManager.Instance.ApplyInitialData(this);
			
			Resources.UnloadUnusedAssets();
			GC.Collect();
			
			RaiseOnGameModeStarted();
		}

		/// <summary>
		/// Acts only when lives are zero or below. It refills them by the Amount of the store item
		/// "lives_01", records that item with the store manager, shows the buy-success popup and
		/// then raises OnLivesRestored.
		/// </summary>
		protected virtual void RestorePlayerLives()
		{
			float lives = Ben10GameManager.Instance.Ben10PlayerManager.Player.Lives;
			if (lives <= 0)
			{
				//restore livre
				StoreItemData restoreLivesItem = Ben10StoreManager.Instance.GetItem("lives_01");
				Ben10GameManager.Instance.Ben10PlayerManager.RestoreLives(restoreLivesItem.Amount);
				
				Ben10GameManager.Instance.Ben10StoreManager.SetActualStoreItemData( restoreLivesItem );
				
				//Show popup
				Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.StoreItemBuySuccess, false);

				if (OnLivesRestored != null)
				{
					OnLivesRestored();
				}
			}
		}

		/// <summary>
		/// Writes CharactersAmbientColor into each listed material that has the named property.
		/// Nothing happens when the flag is off, the list is null or empty, or the property name is
		/// empty.
		/// </summary>
		protected virtual void ApplyAmbientColor()
		{
			if (ApplyAmbientColorToCharacters && CharacterMaterials != null && CharacterMaterials.Count > 0 && !string.IsNullOrEmpty(CharactersAmbientColorMaterialParameterName))
			{
				foreach (Material mat in CharacterMaterials)
				{
					if (mat.HasProperty(CharactersAmbientColorMaterialParameterName))
					{
						mat.SetColor(CharactersAmbientColorMaterialParameterName, CharactersAmbientColor);
					}
				}
			}
		}
	}
}
