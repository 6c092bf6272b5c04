using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// The map section of the menu: shows the map of the chapter the player indicator is on.
	/// </summary>
	public class UIHUDMapController : UIBaseController
	{
		public const string TRIGGER_IN = "In";
		public const string TRIGGER_OUT = "Out";

		public Animator Animator;
		public Transform MapContainer;
		public Map CurrentMap;

		protected MapData CurrentMapData;

		public UIHUDMenuController ParentController { get; set; }

		/// <summary>
		/// Instantiates the map of the level the player indicator points at, replacing the one
		/// shown.
		/// </summary>
		public override void InitControllers(bool forceLoad = false)
		{
			MapManager mapManager = Ben10GameManager.Instance.MapManager;
			string levelId = mapManager.GetIndicatorLevelId();
			CurrentMapData = mapManager.GetMapDataByLevelId(levelId);

			if (CurrentMap != null)
			{
				Destroy(CurrentMap.gameObject);
			}

			CurrentMap = mapManager.InstantiateMap(CurrentMapData);

			if (CurrentMap != null)
			{
				if (MapContainer != null)
				{
					CurrentMap.transform.SetParent(MapContainer, false);
				}
				CurrentMap.gameObject.SetActive(true);
				CurrentMap.Init(true);
			}
		}

		public virtual void AnimIn()
		{
			SetTrigger(TRIGGER_IN);
		}

		public virtual void AnimOut()
		{
			SetTrigger(TRIGGER_OUT);
		}

		protected void SetTrigger(string trigger)
		{
			if (Animator != null)
			{
				Animator.enabled = true;
				Animator.ResetTrigger(TRIGGER_IN);
				Animator.ResetTrigger(TRIGGER_OUT);
				Animator.SetTrigger(trigger);
			}
		}
	}
}
