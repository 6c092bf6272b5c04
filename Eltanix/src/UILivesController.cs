using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// This class is used to build canvas UILives
    /// </summary>
    public class UILivesController : UIBaseController
    {
        /// <summary>
        /// Represent the Text value object where the lives are shown 
        /// </summary>
        public Text LivesText;        

        /// <summary>
        /// Last lives count written to the label; kept as float so subclasses can show fractional
        /// values.
        /// </summary>
        protected float CurrentValue;        
        
        public override void Init(bool forceLoad = false)
        {          
            // Read the lives before base Init so any refresh triggered during base initialisation
            // already has a value.
            this.CurrentValue = GetInitialValue();
            base.Init(forceLoad);
        }
       

        public override void InitControllers(bool forceLoad = false)
        {

        }              

        protected override void OnEnable()
        {
            base.OnEnable();
            // Refreshes on every enable, so the label catches up with lives changed while this
            // canvas was hidden.
            UpdateValue();            
        }


        /// <summary>
        /// Bind the events
        /// </summary>
        public override void BindEvents()
        {
            // Both a store purchase and a lives restore can change the count, so either event
            // refreshes the label.
            UIStoreItemDetailsController.OnBuyFinished += UpdateValue;
            Ben10MenuGameMode.OnLivesRestored += UpdateValue;                      
            base.BindEvents();
        }


        /// <summary>
        /// UnBind the events
        /// </summary>
        public override void UnBindEvents()
        {
            // Must mirror BindEvents exactly; a missed unsubscribe leaves the static events
            // holding this destroyed controller.
            UIStoreItemDetailsController.OnBuyFinished -= UpdateValue;
            Ben10MenuGameMode.OnLivesRestored -= UpdateValue;            
            base.UnBindEvents();
        }


        /// <summary>
        /// Update the UI value if is necessary
        /// </summary>
        public virtual void UpdateValue()
        {                    
            // The value is read even when there is no label, so subclasses that override
            // CheckCurrentValue still run.
            float currentValue = CheckCurrentValue();

            if (LivesText!=null)
            {
                CurrentValue = currentValue;
                // Shown as "x 3" for three lives; float ToString prints whole numbers without
                // decimals.
                LivesText.text = "x "+CurrentValue.ToString();
            }
        }


        /// <summary>
        /// Get the initial value
        /// </summary>
        /// <returns>Return the initial value of the lives</returns>
        protected virtual float GetInitialValue()
        {
            float value = 0;


            // With no player manager yet (for example before a profile loads) the label shows zero
            // instead of throwing.
            if (GameManager.Instance.PlayerManager!=null)
            {
                value = GameManager.Instance.PlayerManager.Player.Lives;
            }else
            {
                value = 0;
            }
         
            return value;
        }


        /// <summary>
        /// Check the current value
        /// </summary>
        /// <returns>Return the current value</returns>
        protected virtual float CheckCurrentValue()
        {
            // Same source as the initial value; a subclass may override this to animate or clamp
            // the shown count.
            float value = GetInitialValue();  
            return value;         
        }
    }
}
