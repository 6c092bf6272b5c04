namespace ElvaLia
{
	/// <summary>
	/// Data controller of the player settings: reads them as a given GameSettings type and saves
	/// them in the form that type serializes to.
	/// </summary>
	public class GameSettingsDataController : DataController
	{
		/// <summary>
		/// The saved settings read as a T; a new T (its defaults) when nothing usable is saved.
		/// </summary>
		public virtual T LoadSettings<T>() where T : GameSettings, new()
		{
			T settings = null;

			if (!string.IsNullOrEmpty(Data))
			{
				settings = new T().Deserialize(Data) as T;
			}

			return (settings != null) ? settings : new T();
		}

		public virtual void SaveSettings(GameSettings settings)
		{
			SetNewData<GameSettings>(settings);
			SaveData();
		}
	}
}
