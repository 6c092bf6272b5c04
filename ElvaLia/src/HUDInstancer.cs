using UnityEngine;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Creates the two HUDs from their prefabs in Resources: the main menu and the gameplay HUD.
	/// </summary>
	public static class HUDInstancer
	{
		public const string MAIN_MENU_PATH = "UI/HUD/UI_HUD_MainMenu";
		public const string GAMEPLAY_HUD_PATH = "UI/HUD/UI_HUD_Gameplay";

		public static UIWindowController InstantiateMainMenu()
		{
			return Instantiate<UIHUDMenu>(MAIN_MENU_PATH);
		}

		public static UIWindowController InstantiateHUD()
		{
			return Instantiate<UIHUDGameplay>(GAMEPLAY_HUD_PATH);
		}

		/// <summary>
		/// A new instance of the prefab at path; null when there is none.
		/// </summary>
		private static T Instantiate<T>(string path) where T : UIWindowController
		{
			T prefab = Resources.Load<T>(path);

			if (prefab == null)
			{
				Debug.LogError("HUDInstancer: no HUD prefab at " + path);
				return null;
			}

			return Object.Instantiate<T>(prefab);
		}
	}
}
