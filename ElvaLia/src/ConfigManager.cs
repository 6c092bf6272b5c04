using System;

namespace ElvaLia
{
	/// <summary>
	/// Loads the app configuration. Subclasses fetch the local and remote data and report each
	/// step through the static events; OnConfigLoadFinished tells that the configuration is ready.
	/// </summary>
	public class ConfigManager : Singleton<ConfigManager>
	{
		public static event Action<bool> OnConfigLoadFinished;
		public static event Action<bool> OnLocalDataLoaded;
		public static event Action<bool> OnRemoteDataLoaded;

		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// Marks the manager as started; subclasses start their loading after calling it.
		/// </summary>
		public virtual void Init(bool forceInit = false)
		{
			IsInitialized = true;
		}

		/// <summary>
		/// The base has no local source of its own: it reports the local step as done. Subclasses
		/// load their data first and then call it.
		/// </summary>
		public virtual void LoadLocalData()
		{
			RaiseOnLocalDataLoaded(true);
		}

		/// <summary>
		/// The base has no remote source of its own: it reports the remote step as done.
		/// Subclasses fetch their data first and then call it.
		/// </summary>
		public virtual void LoadRemoteData()
		{
			RaiseOnRemoteDataLoaded(true);
		}

		protected virtual void RaiseOnConfigLoadFinished(bool success)
		{
			if (OnConfigLoadFinished != null)
			{
				OnConfigLoadFinished(success);
			}
		}

		protected virtual void RaiseOnLocalDataLoaded(bool success)
		{
			if (OnLocalDataLoaded != null)
			{
				OnLocalDataLoaded(success);
			}
		}

		protected virtual void RaiseOnRemoteDataLoaded(bool success)
		{
			if (OnRemoteDataLoaded != null)
			{
				OnRemoteDataLoaded(success);
			}
		}
	}
}
