/*
 * Builds the achievements window by creating one item row per entry in the achievements manager's
 * list. Each row is parented under ContentItems and initialized with its data before the base
 * window initialization runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	public class UIHUDAchievementsController : UIWindowController 
	{
		protected ArchievementsListData Achievements;
		public UIHUDAchievementItemController AchievementItemPrefab;
		public Transform ContentItems;

		public override void BindEvents()
		{
			base.BindEvents();
		}

		public override void UnBindEvents()
		{
			base.UnBindEvents();
		}

		public override void Init (bool forceLoad = false)
		{
			// Rows are created only while the window is uninitialized, so a later Init does not
			// add a second set of rows.
			if (!IsInitialized) 
			{
				Achievements = Singleton<ArchievementsManager>.Instance.Archievements;

				if (Achievements == null) 
				{
					Debug.LogError("Warning. Achievements is null");
					// Returning before base.Init leaves the window uninitialized, so the next Init
					// tries to load the list again.
					return;
				}

				foreach(KeyValuePair<string, ArchievementsData> kvp in Achievements.Archievements)
				{
					UIHUDAchievementItemController item = Instantiate(AchievementItemPrefab) as UIHUDAchievementItemController;
					item.transform.SetParent(ContentItems);
					// SetParent keeps the world transform by default, so the scale is reset to
					// avoid rows inheriting a canvas-dependent scale.
					item.transform.localScale = Vector3.one;
					item.Init(kvp.Value);
				}
			}

			base.Init(forceLoad);
		}
	}
}
