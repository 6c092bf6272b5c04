/*
 * Coin that spins every frame and announces its collection through a static event after playing
 * its sound. It can also be pulled by a magnet: MoveToPosition stores the target and switches on
 * the movement that Update then performs.
 */
namespace Eltanix
{
    using UnityEngine;
    using ElvaLia;

    public class Ben10Coin : Coin
    {
        #region Events
        /// <summary>
        /// Raises the coin collected event.
        /// </summary>
        public static event System.Action OnCoinCollected;
        #endregion

        #region Protected variables
        protected bool CoinMagnetAffected = false;
        protected Transform Targetposition;
        protected float Speed; 
        #endregion

        #region public variables
        public float MoveSpeed = 10f;
        public float RotationSpeed = 3f;
        public float MinDegreesBetweenCoins = 10f;
        #endregion


        #region Protected methods
        protected override void Awake()
        {
            base.Awake();

            // Gives each coin a starting angle from its z position, so coins in a row are turned
            // apart. For example, z = 5 with 10 degrees per unit gives 50 degrees.
            this.transform.Rotate(Vector3.up * (this.transform.position.z * this.MinDegreesBetweenCoins % 360));
        }

        protected virtual void Update()
        {
            if (CoinMagnetAffected)
            {
                // Speed is the largest step allowed per frame and only grows while the magnet
                // acts, so the coin speeds up as it closes in.
                Speed += MoveSpeed * Time.deltaTime;
                this.transform.position = Vector3.MoveTowards(this.transform.position, Targetposition.position, Speed);
            }

            this.transform.Rotate(Vector3.up * RotationSpeed);
        }
        #endregion

        #region public methods
        public override void Collect()
        {
            if (this.CollectSound != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(this.CollectSound);
            }

            if (OnCoinCollected != null)
            {
                OnCoinCollected();
            }

            base.Collect();
        }

        public virtual void MoveToPosition(Transform target)
        {
            if (target != null)
            {
                Targetposition = target;
                CoinMagnetAffected = true;
            }
        } 
        #endregion
    }
}
