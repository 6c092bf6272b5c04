namespace ElvaLia
{
	/// <summary>
	/// First mode of the app: it listens to the configuration manager while it is enabled and
	/// moves on as the configuration and its local and remote data arrive.
	/// </summary>
	public abstract class SplashGameMode : GameMode
	{
		protected override void BindEvents()
		{
			base.BindEvents();

			ConfigManager.OnConfigLoadFinished += HandleOnConfigLoadFinished;
			ConfigManager.OnLocalDataLoaded += HandleOnLocalDataLoaded;
			ConfigManager.OnRemoteDataLoaded += HandleOnRemoteDataLoaded;
		}

		protected override void UnBindEvents()
		{
			ConfigManager.OnConfigLoadFinished -= HandleOnConfigLoadFinished;
			ConfigManager.OnLocalDataLoaded -= HandleOnLocalDataLoaded;
			ConfigManager.OnRemoteDataLoaded -= HandleOnRemoteDataLoaded;

			base.UnBindEvents();
		}

		protected abstract void HandleOnConfigLoadFinished(bool success);

		protected abstract void HandleOnLocalDataLoaded(bool success);

		protected abstract void HandleOnRemoteDataLoaded(bool success);
	}
}
