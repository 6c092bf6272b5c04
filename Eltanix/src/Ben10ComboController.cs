/*
 * Counts combo moves from destructible objects that die or are avoided, through static events
 * subscribed while the controller is enabled. Every third move in a row flags combo time, and
 * Update resets the count after three seconds without a new move.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    /// <summary>
    /// Eltanix combo controller.
    /// </summary>
    public class Ben10ComboController : MonoBehaviour
    {
        #region public constants
        public const float TIME_TO_RESTORE_COMBOS = 3;
        public const int COMBO_MOVE_INDEX = 3;
        #endregion

        #region public variables
        public int ActualComboIndex = 0;
        public bool IsComboTime = false;
        #endregion

        #region protected variables
        protected float ComboTimeCounter = 0;
        #endregion

        #region public methods
        public virtual void Init(bool forceInit = false)
        {
            if (forceInit) {
                this.RestoreComboController();
            }
        }

        void OnEnable()
        {
            DestructibleObject.OnDied += AddComboMove;
            DestructibleObject.OnAvoided += AddComboMove;
        }

        void OnDisable()
        {
            // Unsubscribing here stops a disabled controller from counting, and stops the static
            // events from holding a reference to it.
            DestructibleObject.OnDied -= AddComboMove;
            DestructibleObject.OnAvoided -= AddComboMove;
        }

        void Update()
        {
            // The timer only runs once at least one move has been counted.
            if (ActualComboIndex >= 1) {
                ComboTimeCounter += Time.deltaTime;
                if (ComboTimeCounter >= TIME_TO_RESTORE_COMBOS)
                {
                    RestoreComboController();
                }
            }
        }

        public virtual void AddComboMove(DestructibleObject _object)
        {
            ActualComboIndex++;
            ComboTimeCounter = 0;
            // Combo time holds only on multiples of three: moves 3 and 6 set it, and move 4 clears
            // it again.
            if ((ActualComboIndex % COMBO_MOVE_INDEX) == 0) {
                IsComboTime = true;             
            } else {
                IsComboTime = false; 
            }
        }

        public virtual void RestoreComboController()
        {
            ActualComboIndex = 0;
            ComboTimeCounter = 0;
            IsComboTime = false;
        }
        #endregion
    }
}
