/*
 * Loads achievement definitions from a data controller, creates one child tracker component for
 * each event family, and shows a popup whenever any tracker reports a completion. Init is the
 * entry point. It reads the enable flag from the app config. On the first call, or when forced, it
 * then takes the game's DataManager, loads the definitions, and only after that creates the
 * trackers. The trackers come last because each tracker's Init asks this manager for definitions
 * by type. The lookups by id and by type serve the trackers. A static completion event, bound
 * while this component is enabled, drives the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    public class ArchievementsManager : Singleton<ArchievementsManager>
    {
        public const string JSON_SECTION_TAG = "archievements";
        public const string ARCHIEVEMENTS_PATH = "Archievements/";
        /// <summary>
        /// Resources path of the popup prefab that is instantiated for every completed achievement.
        /// </summary>
        public const string ARCHIEVEMENT_GAME_UI_PATH = "UI/PopUps/UI_Popup_Archievement_Completed";
        /// <summary>
        /// Set once the definitions load. After that it blocks reloading on later Init calls unless
        /// forceLoad is passed.
        /// </summary>
        protected bool IsInitialized = false;

        public ArchievementsListData Archievements { get; protected set; }

        protected DataManager DataManager;
        /// <summary>
        /// Trackers created by LoadControllers. The field stays null until the first successful
        /// load, and once it is set the trackers are never rebuilt.
        /// </summary>
        protected List<ArchievementController> controllers;
        /// <summary>
        /// Public, and overwritten by Init from the app config whenever that config exists. If the
        /// config is null, the current value is kept; it is false by default.
        /// </summary>
        public bool IsArchievementEnable = false;

        public virtual void Init(bool forceLoad = false)
        {
            if (Ben10ConfigManager.Instance.AppConfig != null)
            {
                IsArchievementEnable = Ben10ConfigManager.Instance.AppConfig.AchievementsEnabled;
            }

            // When disabled, Init returns before anything is loaded, so no trackers exist and
            // Archievements stays null.
            if (!IsArchievementEnable)
            {
                return;
            }

            // A forced call reloads the definitions even after a successful first load.
            // LoadControllers still returns early because controllers is already set, so the
            // existing trackers, and any lists they cached in their Init, are kept.
            if (!IsInitialized || forceLoad)
            {
                // Must be assigned before LoadAllArchievements, which reads it to find the
                // achievements data controller.
                DataManager = GameManager.Instance.DataManager;

                // Trackers are created only once the definitions are in place, since their Init
                // methods call GetArchievementsByType.
                if (LoadAllArchievements(forceLoad) != null)
                {
                    IsInitialized = true;
                    LoadControllers();
                }
            }
        }

        /// <summary>
        /// The completion event is static, so it is removed again in OnDisable. Without that, each
        /// re-enable would add another subscription and show one extra popup per completion.
        /// </summary>
        protected virtual void OnEnable()
        {
            BindEvents();
        }

        protected virtual void OnDisable()
        {
            UnBindEvents();
        }

        protected virtual void BindEvents()
        {
            ArchievementController.OnArchievementCompleted += ArchievementController_OnArchievementCompleted;
        }

        protected virtual void UnBindEvents()
        {
            ArchievementController.OnArchievementCompleted -= ArchievementController_OnArchievementCompleted;
        }

        /// <summary>
        /// Creates each tracker on its own new child GameObject under this manager, calls its Init
        /// right after AddComponent, and keeps it in controllers.
        /// </summary>
        public virtual void LoadControllers()
        {
            if (controllers == null)
            {
            	controllers = new List<ArchievementController>();		

                // Every tracker below follows the same pattern. Parenting to this transform keeps
                // the trackers in the manager's hierarchy, so they are destroyed along with it.
                GameObject KillEnemiesArchievementsControllerGameObj = new GameObject();
        		KillEnemiesArchievementsControllerGameObj.transform.parent = gameObject.transform;
        		KillEnemiesArchievementsControllerGameObj.name = "KillEnemiesArchievementsController";
        		KillEnemiesArchievementController KillEnemiesArchievementsController = KillEnemiesArchievementsControllerGameObj.AddComponent<KillEnemiesArchievementController>();
        		KillEnemiesArchievementsController.Init();
                controllers.Add(KillEnemiesArchievementsController);

                GameObject AvoidEnemiesArchievementsControllerGameObj = new GameObject();
        		AvoidEnemiesArchievementsControllerGameObj.transform.parent = gameObject.transform;
        		AvoidEnemiesArchievementsControllerGameObj.name = "AvoidEnemiesArchievementsController";
        		AvoidEnemiesArchievementController AvoidEnemiesArchievementsController = AvoidEnemiesArchievementsControllerGameObj.AddComponent<AvoidEnemiesArchievementController>();
        		AvoidEnemiesArchievementsController.Init();
                controllers.Add(AvoidEnemiesArchievementsController);

                GameObject JumpArchievementsControllerGameObj = new GameObject();
        		JumpArchievementsControllerGameObj.transform.parent = gameObject.transform;
        		JumpArchievementsControllerGameObj.name = "JumpArchievementsController";
                JumpArchievementsController JumpArchievementsController = JumpArchievementsControllerGameObj.AddComponent<JumpArchievementsController>();
                JumpArchievementsController.Init();
                controllers.Add(JumpArchievementsController);

                GameObject CollectArchievementsControllerGameObj = new GameObject();
        		CollectArchievementsControllerGameObj.transform.parent = gameObject.transform;
        		CollectArchievementsControllerGameObj.name = "CollectArchievementsController";
                CollectArchievementsController CollectArchievementsController = CollectArchievementsControllerGameObj.AddComponent<CollectArchievementsController>();
                CollectArchievementsController.Init();
                controllers.Add(CollectArchievementsController);

                GameObject RunMetersArchievementsControllerGameObj = new GameObject();
        		RunMetersArchievementsControllerGameObj.transform.parent = gameObject.transform;
        		RunMetersArchievementsControllerGameObj.name = "MetersArchievementsController";
                RunMetersArchievementsController RunMetersArchievementsController = RunMetersArchievementsControllerGameObj.AddComponent<RunMetersArchievementsController>();
                RunMetersArchievementsController.Init();
                controllers.Add(RunMetersArchievementsController);
                
                GameObject DieArchievementsControllerGameObj = new GameObject();
        		DieArchievementsControllerGameObj.transform.parent = gameObject.transform;
        		DieArchievementsControllerGameObj.name = "DieArchievementsController";
                DieArchievementsController DieArchievementsController = DieArchievementsControllerGameObj.AddComponent<DieArchievementsController>();
                DieArchievementsController.Init();
                controllers.Add(DieArchievementsController);

                GameObject TransformArchievementsControllerGameObj = new GameObject();
        		TransformArchievementsControllerGameObj.transform.parent = gameObject.transform;
        		TransformArchievementsControllerGameObj.name = "TransformArchievementsController";
                TransformArchievementsController TransformArchievementsController = TransformArchievementsControllerGameObj.AddComponent<TransformArchievementsController>();
                TransformArchievementsController.Init();
                controllers.Add(TransformArchievementsController);

                GameObject SpendCoinsArchievementsControllerGameObj = new GameObject();
        		SpendCoinsArchievementsControllerGameObj.transform.parent = gameObject.transform;
        		SpendCoinsArchievementsControllerGameObj.name = "SpendCoinsArchievementsController";
                SpendCoinsArchievementsController SpendCoinsArchievementsController = SpendCoinsArchievementsControllerGameObj.AddComponent<SpendCoinsArchievementsController>();
                SpendCoinsArchievementsController.Init();
                controllers.Add(SpendCoinsArchievementsController);

                GameObject GateArchievementsControllerGameObj = new GameObject();
                GateArchievementsControllerGameObj.transform.parent = gameObject.transform;
                GateArchievementsControllerGameObj.name = "GateArchievementsController";
                GateArchievementController GateArchievementsController = GateArchievementsControllerGameObj.AddComponent<GateArchievementController>();
                GateArchievementsController.Init();
                controllers.Add(GateArchievementsController);

                GameObject LevelArchievementsControllerGameObj = new GameObject();
                LevelArchievementsControllerGameObj.transform.parent = gameObject.transform;
                LevelArchievementsControllerGameObj.name = "LevelArchievementsController";
                LevelsArchievementsController LevelArchievementsController = LevelArchievementsControllerGameObj.AddComponent<LevelsArchievementsController>();
                LevelArchievementsController.Init();
                controllers.Add(LevelArchievementsController);

                GameObject FlyArchievementsControllerGameObj = new GameObject();
                FlyArchievementsControllerGameObj.transform.parent = gameObject.transform;
                FlyArchievementsControllerGameObj.name = "FlyAchievementController";
                FlyAchievementController FlyArchievementsController = FlyArchievementsControllerGameObj.AddComponent<FlyAchievementController>();
                FlyArchievementsController.Init();
                controllers.Add(FlyArchievementsController);
            }
        }

        /// <summary>
        /// Returns the cached definitions unless they are missing or forceLoad is set. In either of
        /// those cases it rebuilds them from the DataManager's achievements data controller.
        /// </summary>
        protected virtual ArchievementsListData LoadAllArchievements(bool forceLoad = false)
        {
            if (Archievements == null
                || forceLoad == true)
            {
                // Starts from an empty list. A missing DataManager, a missing data controller or
                // empty data therefore still leaves callers a non-null object.
                Archievements = new ArchievementsListData();

                string archievementsData = null;

                if (DataManager != null)
                {
                    DataManager.Init();
                    DataController archievementDataController = DataManager.GetDataController((int)Ben10DataControllerType.Archievements);

                    if (archievementDataController != null)
                    {
                        archievementsData = archievementDataController.Data;
                    }
                }

                // Only non-empty text is deserialized. The object returned by Deserialize replaces
                // the empty list rather than filling it.
                if (!String.IsNullOrEmpty(archievementsData))
                {
                    Archievements = Archievements.Deserialize(archievementsData);
                }
            }

            return Archievements;
        }

        /// <summary>
        /// Returns null when definitions are not loaded, the id is null or empty, or no definition
        /// has that id. Otherwise it returns the stored entry.
        /// </summary>
        public virtual ArchievementsData GetArchievement(string Id)
        {
            ArchievementsData data = null;

            if (Archievements != null
                && Archievements.Archievements != null
                && !String.IsNullOrEmpty(Id)
                && Archievements.Archievements.ContainsKey(Id))
            {
                data = Archievements.Archievements[Id];

            }

            return data;
        }

        /// <summary>
        /// Builds a new list on every call, holding each definition whose Type equals the argument,
        /// in dictionary enumeration order. An unmatched type gives an empty list. Unlike
        /// GetArchievement, it does not check Archievements or its dictionary for null, so
        /// definitions must be loaded first.
        /// </summary>
        public virtual List<ArchievementsData> GetArchievementsByType(int Type)
        {
            List<ArchievementsData> data = new List<ArchievementsData>();

            foreach (KeyValuePair<string, ArchievementsData> pair in Archievements.Archievements)
            {
                if (pair.Value.Type == Type)
                {
                    data.Add(pair.Value);
                }
            }

            return data;
        }

        /// <summary>
        /// Saves through the player manager only ids that exist among the loaded definitions, and
        /// passes the Id stored in the definition.
        /// </summary>
        public virtual void SaveArchivementCompleted(string Id)
        {
            ArchievementsData archievement = GetArchievement(Id);

            if (archievement != null)
            {
                Ben10GameManager.Instance.Ben10PlayerManager.SaveCompletedArchievement(archievement.Id);
            }
        }

        /// <summary>
        /// Handles completions from every tracker. The prefab is loaded from Resources and
        /// instantiated for each event, and the id is set on the popup before Init(true) is called.
        /// </summary>
        private void ArchievementController_OnArchievementCompleted(string obj)
        {
            UIArchievementMissionController popupController = (UIArchievementMissionController)MonoBehaviour.Instantiate(Resources.Load<UIArchievementMissionController>(ARCHIEVEMENT_GAME_UI_PATH));

            popupController.ArchievementID = obj;
            popupController.Init(true);
        }

        /// <summary>
        /// Shows the completion popup for the fixed id "Jumper" through the same handler. No
        /// progress or saved data is changed.
        /// </summary>
        public void TestAchievement()
        {
            ArchievementController_OnArchievementCompleted("Jumper");
        }
    }
}
