/*
 * Turns the menu's tap into the start of a run. TapToRun switches to the gameplay mode. When that
 * mode reports it has started, the player leaves the Rustbucket and the current level starts. When
 * level initialisation finishes, StartRunning sets the player running, the camera begins
 * following, and the Rustbucket opens its door and is destroyed. TapToRunEnabled works as a latch
 * across these steps, so only one mode change is requested until the run begins. The event
 * handlers are bound only while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using ElvaLia;

namespace Eltanix
{
public class TapToRunController : MonoBehaviour
{
	public Rustbucket Rustbucket;
	public Ben10PlayerController PlayerController;
	public bool TapToRunEnabled;

	public bool IsInitialized
	{
		get;
		protected set;
	}

	/// <summary>
	/// Marks the controller initialised, gathers its references and reopens the tap latch; a
	/// Rustbucket assigned in the inspector is kept.
	/// </summary>
	public virtual void Init()
	{
		IsInitialized = true;

		PlayerController = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController;

		if (Rustbucket == null)
		{
			Rustbucket = GameObject.FindObjectOfType<Rustbucket>();
		}

		TapToRunEnabled = true;
	}

	#region MonoBehaviour implementation

	protected virtual void OnEnable()
	{
		BindEvents();
	}

	protected virtual void OnDisable()
	{
		UnBindEvents();
	}

	#endregion

	#region Binding implementation

	protected virtual void BindEvents()
	{
		GameMode.OnGameModeStarted += HandleOnGameModeStarted;
		
		ModuleGenerator.OnLevelInitFinished += HandleOnLevelInitFinished;
	}
	
	protected virtual void UnBindEvents()
	{
		GameMode.OnGameModeStarted -= HandleOnGameModeStarted;

		ModuleGenerator.OnLevelInitFinished -= HandleOnLevelInitFinished;
	}

	#endregion

	#region Event handlers

	/// <summary>
	/// Initialises on first use. The latch is closed before the mode change, so a second tap does
	/// nothing until StartRunning reopens it.
	/// </summary>
	public virtual void TapToRun(GameModeInitialData initialData = null)
	{
		if (!IsInitialized)
		{
			Init();
		}

		if (TapToRunEnabled)
		{
			TapToRunEnabled = false;
				Ben10GameManager.Instance.ChangeGameMode((int) Ben10GameModeType.Gameplay, initialData);
		}
	}

	/// <summary>
	/// Reacts only to gameplay modes; the start of any other mode is ignored.
	/// </summary>
	protected virtual void HandleOnGameModeStarted (GameMode gameMode)
	{
		if (gameMode != null && gameMode.GameModeType == (int)Ben10GameModeType.Gameplay)
		{
			if (PlayerController != null)
			{
				PlayerController.ChangeState((int)Ben10PlayerStateEnum.LeaveRustbucket);
			}

			Ben10GameManager.Instance.StartCurrentLevel();
		}
	}

	/// <summary>
	/// The player starts running before the Rustbucket door opens and the object is removed.
	/// </summary>
	protected virtual void HandleOnLevelInitFinished(LevelData level)
	{
		StartRunning();

		if (Rustbucket != null)
		{
			Rustbucket.OpenDoor();
			Rustbucket.AutoDestroy();
		}
	}

	#endregion

	#region Public methods

	/// <summary>
	/// The invulnerable effect is hidden while the player reverts to the main character and shown
	/// again afterwards. Once the player runs, any active special init action for the gameplay
	/// mode's level is started. The latch reopens even when the player controller or its
	/// TransformationManager is missing.
	/// </summary>
	protected virtual void StartRunning()
	{
		if (PlayerController != null && PlayerController.TransformationManager != null)
		{
			StartCoroutine(EnableCameraFollow());

			PlayerController.TransformationManager.Init(true);
			
			PlayerController.ShowInvulnerableEffect = false;
			
			PlayerController.BackToMainCharacter(PlayerController.CurrentCharacter);
			
			PlayerController.ShowInvulnerableEffect = true;
			
			PlayerController.ChangeState((int)Ben10PlayerStateEnum.Run);

			SpecialActions specialinitAction = Ben10GameManager.Instance.SpecialActionsManager.GetSpecialInitActionByLevel(
				Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit
			);

			if( specialinitAction != null && specialinitAction.IsActive ){
				specialinitAction.StartLevelAction();
			}
		}
		else
		{
			Debug.LogError("[Ben10TapToRunController] PlayerController is null or there is no TransformationManager inside PlayerController");
		}

		TapToRunEnabled = true;
	}
	

		/// <summary>
		/// Waits the camera's own Delay, then any pause, before starting its run process. The
		/// second null check covers the camera being destroyed during those waits, which Unity
		/// reports as null.
		/// </summary>
		protected IEnumerator EnableCameraFollow()
		{
			AlphaCameraFollowTest camera = GameObject.FindObjectOfType<AlphaCameraFollowTest>();
			
			if (camera != null)
			{
				yield return new WaitForSeconds(camera.Delay);

				while (Ben10GameManager.Instance.IsPaused)
				{
					yield return new WaitForEndOfFrame();
				}

				if (camera != null)
					camera.StartRunProcess(true);			
			}
			
			yield return null;
		}

		#endregion
}
}
