/*
 * Singleton entry point for in-game tutorials. Init loads the tutorial list once from the data
 * manager's tutorials controller. LoadTutorial shows the tutorial popup for an id that has not
 * been passed, turns off the player's input listening, and keeps the popup's GameTutorialEvent in
 * ActualTutorial. Gesture events advance the tutorial through that field, and EndTutorial closes
 * the popup and unpauses the game.
 */
using ElvaLia;
using MiniJSON;
using System.Linq;
using Eltanix;
using UnityEngine.UI;

namespace Eltanix.TutorialSystem
{
    public class TutorialManager : Singleton<TutorialManager>
    {
        public const string JSON_SECTION_TAG = "tutorials";

        public const string TUTORIAL_PATH = "Tutorials/";

        public const string TUTORIAL_GAME_UI_PATH = "UI/PopUps/UI_GameHUD_Tutorial";

        protected DataManager DataManager;

        public TutorialData ActualTutorialData;

        public GameTutorialEvent ActualTutorial;

        /// <summary>
        /// Set only when loading yields a non-null list. Init runs again on every call until that
        /// happens.
        /// </summary>
        protected bool IsInitialized;

        /// <summary>
        /// Gets the tutorial data events.
        /// </summary>
        /// <value>The tutorialOptions.</value>
        public TutorialListData Tutorials { get; protected set; }

        public virtual void Init(bool forceLoad = false)
        {
            if(!this.IsInitialized || forceLoad)
            {
                this.DataManager = GameManager.Instance.DataManager;
                if(this.LoadAllTutorials(forceLoad) != null)
                {
                    this.IsInitialized = true;
                }
            }
        }

        //Trae toda la info de los tutoriales
        protected virtual TutorialListData LoadAllTutorials(bool forceLoad = false)
        {
            // The list is recreated before reading. When no data controller or no JSON is found,
            // an empty, non-null list remains, and Init counts that as loaded.
            if (this.Tutorials == null || forceLoad)
            {
                this.Tutorials = new TutorialListData();
                string jsonData = null;
                //Gets the json from data manager.
                if (this.DataManager != null)
                {
                    this.DataManager.Init(false);
                    DataController dataController = this.DataManager.GetDataController((int)Ben10DataControllerType.Tutorials);
                    if (dataController != null)
                    {
                        jsonData = dataController.Data;
                    }
                }
                if (!string.IsNullOrEmpty(jsonData))
                {
                    // If the JSON holds no tutorial list, Deserialize returns null. Tutorials then
                    // becomes null, and GetTutorial returns null for every id.
                    this.Tutorials = this.Tutorials.Deserialize(jsonData);
                }
            }
            return this.Tutorials;
        }

        

        //Saca el tutorial en especifico
        public virtual TutorialData GetTutorial(string Id)
        {
            TutorialData tutorialData = null;
            // A null or unknown id returns null.
            if (this.Tutorials != null && this.Tutorials.Tutorials != null && !string.IsNullOrEmpty(Id) && this.Tutorials.Tutorials.ContainsKey(Id))
            {
                tutorialData = this.Tutorials.Tutorials[Id];
            }

            return tutorialData;
        }

        public virtual void LoadTutorial(string id)
        {
            if (!this.IsTutorialPassed(id))
            {
                // An unknown id leaves ActualTutorialData null, but the popup is still shown.
                ActualTutorialData = GetTutorial(id);
                // Player input stays off until something calls RestoreListenEvent, as
                // TransformIntoAlienTutorialEvent does when a transformation starts.
                GameManager.Instance.PlayerManager.PlayerController.DisableListenEvent();
                UIManager tutorial = Ben10GameManager.Instance.PopUpManager.Show((int) Ben10PopUpManager.PopUpType.GameTutorial, true);
                // Gesture events call NextStep on this field, so it must be set before any of them
                // ends a step.
                ActualTutorial = tutorial.GetComponent<GameTutorialEvent>();
            }
        }
        
        public virtual void NextTutorialStep()
        {
            this.ActualTutorial.NextStep();
        }
        
        public virtual void EndTutorial()
        {
            // Assumes a tutorial was loaded. If ActualTutorial is null, this throws.
            ActualTutorial.ClosePopUp(false);
            Ben10GameManager.Instance.PauseGame(false);
        }
       
        /// <summary>
        /// An unknown id counts as not passed, so LoadTutorial still shows the popup for it.
        /// </summary>
        public virtual bool IsTutorialPassed(string id)
        {
            TutorialData t = this.GetTutorial(id);

            bool passed = false;
            if (t != null)
            {
                passed = t.IsPassed;
            }

            return passed;
        }

    }
}
