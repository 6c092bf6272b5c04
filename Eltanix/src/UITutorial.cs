/*
 * Shows a window's tutorial as a sequence of step objects, only one active at a time. Init
 * activates the first step. NextStep hides the current step and shows the next, finishing after
 * the last one. FinishStepTutorial and BackButtonTutorial skip straight to the end. Finishing
 * clears InCourse and destroys this component.
 */
using Eltanix;
using ElvaLia;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UITutorial : UIWindowController
    {
        public Text TutorialText;
        public List<GameObject> TutorialsSteps;
        public bool InCourse = false;

        //Total amount of steps in the current tutorial.
        protected int TutorialStepsCount;
        //Actual step of the tutorial that is being showed in the screen.
        protected int ActualStep;

        public override void BindEvents()
        {
            base.BindEvents();
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();
        }

        public override void Init(bool forceLoad = false)
        {
            // With an empty or null step list, nothing is shown and InCourse stays false.
            if (this.TutorialsSteps != null && this.TutorialsSteps.Count > 0)
            {
                //Total amount of tutorial steps.
                this.TutorialStepsCount = this.TutorialsSteps.Count;
                //The first tutorial step must be shown.
                this.ActualStep = 0;
                this.TutorialsSteps[this.ActualStep].gameObject.SetActive(true);

                InCourse = true;
            }
        }

        public virtual void NextStep()
        {
            if(this.TutorialStepsCount > 0)
            {
                // TutorialStepsCount counts the steps still to show. With 3 steps, three NextStep
                // calls show steps 1 and 2 and then finish, with the count going 3, 2, 1, 0.
                this.TutorialStepsCount--;
            }

            this.TutorialsSteps[this.ActualStep].gameObject.SetActive(false);
            this.ActualStep++;

            if (this.TutorialStepsCount > 0)
            {
                this.TutorialsSteps[this.ActualStep].gameObject.SetActive(true);
            }
            else
            {
                this.FinishTutorial();
            }
        }

        public virtual void FinishTutorial()
        {
            InCourse = false;
            // Only this component is destroyed. The window's GameObject and its hidden steps
            // remain.
            Destroy(this);
        }
        
        public virtual void FinishStepTutorial()
        {
            // Hides steps from the last index down to index 1, leaving the count at 1. NextStep
            // then hides the current step and finishes. With 3 steps, indexes 2, 1 and 0 are
            // hidden.
            for (int i = this.TutorialStepsCount; i > 1; i--)
            {
                this.TutorialStepsCount--;
                this.TutorialsSteps[this.TutorialStepsCount].gameObject.SetActive(false);
            }
            this.NextStep();
        }
        
        public virtual void BackButtonTutorial()
        {
            // Leaving a team or map window this way marks its team and map tutorials as done in
            // PlayerPrefs.
            if (name.StartsWith("UI_Menu_OpenTeam") || name.StartsWith("UI_Menu_TeamSection") || name.StartsWith("UI_Menu_TeamSelection"))
            {
                PlayerPrefs.SetInt("Team_Section_Tutorial", 1);
                PlayerPrefs.SetInt("Team_Configuration", 1);
                PlayerPrefs.SetInt("Map_Section_Tutorial", 1);
            }
            // The tutorial manager's current tutorial is cleared before this window finishes its
            // own steps.
            Singleton<UITutorialManager>.Instance.ActualTutorial = null;
            this.FinishStepTutorial();
        }
        
        public virtual void TutorialAction()
        {
        }
    }
}
