using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Level of detail of the run: while the process is started, the renderers of active modules
	/// further than MaxVisibleDistance ahead of the player are switched off.
	/// </summary>
	public class RunnerLODManager : Singleton<RunnerLODManager>
	{
		public float MaxVisibleDistance = 150.0f;

		public bool IsInitialized { get; protected set; }
		public bool IsStarted { get; protected set; }

		public virtual void Init(bool forceInit = false)
		{
			if (!IsInitialized || forceInit)
			{
				IsStarted = false;
				IsInitialized = true;
			}
		}

		protected virtual void OnEnable()
		{
			Init();
		}

		public virtual void StartLODProcess()
		{
			IsStarted = true;
		}

		public virtual void FinishLODProcess()
		{
			IsStarted = false;
		}

		protected virtual void LateUpdate()
		{
			GameManager gameManager = Singleton<GameManager>.Instance;

			if (!IsStarted || gameManager.ModuleGenerator == null || gameManager.PlayerManager.PlayerController == null)
			{
				return;
			}

			float playerZ = gameManager.PlayerManager.PlayerController.transform.position.z;

			foreach (Module module in gameManager.ModuleGenerator.ActiveModules)
			{
				if (module != null)
				{
					bool visible = module.StartZ - playerZ <= MaxVisibleDistance;
					foreach (Renderer moduleRenderer in module.GetComponentsInChildren<Renderer>())
					{
						moduleRenderer.enabled = visible;
					}
				}
			}
		}
	}
}
