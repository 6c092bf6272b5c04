/*
 * Shows mission-complete entries by looking up a mission id in the inspector-filled MissionList
 * and instantiating its prefab. The copy is parented under MissionsContainer, initialized and kept
 * in UIMissions. A life reward from Ben10ScoreManager shows the mission whose id is ExtraLife.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
	public class UIHUDMissionCompleteController : UIBaseController 
	{
		[Serializable]
		public class MissionTypeData
		{
			public string 					MissionId;
			public MissionEventType 		Type;
			public UIMissionController 		Prefab;
		}

		public enum MissionEventType
		{
			None,
			Lives,
			Archievements,
			Winconditions
		}

		#region IUIController method implementation
		/// <summary>
		/// Searched by MissionId in order, so when ids are duplicated the first entry wins.
		/// </summary>
		public List<MissionTypeData> 		MissionList;

		public RectTransform 				MissionsContainer;

		protected List<UIMissionController> UIMissions;
		#endregion

		public override void InitControllers(bool forceLoad = false){
		}

		public override void BindEvents ()
		{
			Ben10ScoreManager.OnLifeRewarded += Ben10ScoreManager_OnLifeRewarded;
			base.BindEvents ();
		}

		public override void UnBindEvents ()
		{
			Ben10ScoreManager.OnLifeRewarded -= Ben10ScoreManager_OnLifeRewarded;
			base.UnBindEvents ();
		}

		void Ben10ScoreManager_OnLifeRewarded ()
		{
			ShowMissionComplete("ExtraLife");
		}

		/// <summary>
		/// Null, empty or unlisted ids show nothing, and so do entries without a prefab.
		/// </summary>
		public virtual void ShowMissionComplete(string _missionId){
			if (!string.IsNullOrEmpty(_missionId)) {
				var mission = GetMissionById (_missionId);
				if(mission!=null){
					// Types that fail the prefab type check, and Winconditions, show a plain copy of
					// the prefab.
					UIMissionController instance = null;
					switch (mission.Type) {
						case MissionEventType.Lives:
							if (mission.Prefab is UILivesMissionController) {
								instance = Instantiate (mission.Prefab);
							}
							break;
						case MissionEventType.Archievements:
							if (mission.Prefab is UIArchievementMissionController) {
								// The achievement controller learns which achievement to show from
								// the mission id.
								instance = Instantiate (mission.Prefab);
								((UIArchievementMissionController)instance).ArchievementID = mission.MissionId;
							}
							break;
						case MissionEventType.Winconditions:
							break;
						}
					if(instance==null && mission.Prefab!=null){
						instance = Instantiate (mission.Prefab);
					}
					if(instance!=null){
						AddMission (instance);
					}	
				}
			}
		}

		protected virtual MissionTypeData GetMissionById(string _missionId){
			MissionTypeData mission = null;
			foreach (MissionTypeData m in MissionList) {
				if (m.MissionId.Equals (_missionId)) {
					mission = m;
					break;
				}
			}
			return mission;
		}

		/// <summary>
		/// The list is created on first use. Scale is reset after parenting because SetParent keeps
		/// the world transform, which would otherwise carry the container's scale into the copy.
		/// </summary>
		protected virtual void AddMission(UIMissionController _mission){
			if(UIMissions==null){
				UIMissions = new List<UIMissionController> ();
			}
			if (UIMissions != null && _mission != null) {
				_mission.transform.SetParent (MissionsContainer);
				_mission.transform.localScale = Vector3.one;
				_mission.gameObject.SetActive (true);
				// Initialized only after it has been parented and activated.
				_mission.Init (true);
				UIMissions.Add (_mission);
			}else{
				Destroy (_mission.gameObject);
			}
		}
	}
}
