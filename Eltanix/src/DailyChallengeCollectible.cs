/*
 * A spinning card collectible for the daily challenge. On Start it asks the daily challenge
 * manager which type to spawn. For None it hides the card and raises OnDailyChallengeOff;
 * otherwise it picks the card material and becomes active. While active it reports once when the
 * player has moved more than 10 units past it on z. Collecting it works only once: it plays sound
 * and particles, informs DailyChallengeManager, hides the card and destroys the object two seconds
 * later.
 */
using UnityEngine;
using ElvaLia;
using Eltanix;

namespace Eltanix
{
    public class DailyChallengeCollectible : Ben10Collectible
    {
        #region EVENT
        /// <summary>
        /// Receives the type name produced by GetId.
        /// </summary>
        public static System.Action<string> OnDailyChallengeItemOutOfRange;
        public static System.Action OnDailyChallengeOff;
        #endregion

        public float MoveSpeed = 10f;
        public float RotationSpeed = 3f;
        /// <summary>
        /// Holds a DailyChallengeCollectibleType stored as an int.
        /// </summary>
        [HideInInspector]
        public int Type;
        public ParticleSystem CollectParticle;
        public Material CardRed;
        public Material CardBlue;
        public Material CardOrange;
        public Material CardPurple;
        public Material CardGreen;
        public Renderer RenderCard;
        public Vector3 Rotation;

        private bool isInit = false;
        /// <summary>
        /// True only after InitCollectible has run with a RenderCard. It gates both the range check
        /// and Collect.
        /// </summary>
        private bool isActive = false;
        /// <summary>
        /// Set once the out-of-range event has been sent, so each card reports at most once.
        /// </summary>
        private bool notificatedOutOfRange = false;

        private void Start()
        {
            if(!this.isInit)
            {
                this.isInit = true;
                this.notificatedOutOfRange = false;
                // SpawnItem is asked once per collectible, guarded by isInit.
                var type = Ben10GameManager.Instance.DailyChallengeManager.SpawnItem();
                if(type == DailyChallengeCollectibleType.None)
                {
                    RenderCard.gameObject.SetActive(false);
                    this.isActive = false;
                    if(DailyChallengeCollectible.OnDailyChallengeOff != null)
                    {
                        DailyChallengeCollectible.OnDailyChallengeOff();
                    }
                }
                else
                {
                    Type = (int)type;
                    InitCollectible();
                }
            }


            // Cards at different z start at different angles; for example, z = 370 gives 370 % 360
            // = 10 degrees.
            this.transform.Rotate(Vector3.up * (this.transform.position.z * 1f % 360));
        }

        protected virtual void Update()
        {
            if(this.isActive)
            {
                this.CheckPlayerPosition();
            }

            // RotationSpeed is applied as degrees per frame around the up axis.
            this.transform.Rotate(Vector3.up * RotationSpeed);
        }

        protected virtual void CheckPlayerPosition()
        {
            if(this.IsOutOfRange())
            {
                this.RaiseOnDailyChallengeItemOutOfRange();
            }
        }

        private bool IsOutOfRange()
        {
            Vector3 basePosition = this.transform.position;
            Vector3 playerPosition = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform.position;

            float difZ = basePosition.z - playerPosition.z;

            // Out of range once the card is more than 10 units behind the player; card z 100 and
            // player z 111 give a difference of -11.
            return difZ < -10;
        }

        public override void Collide(Collider collider)
        {
            base.Collide(collider);
            this.Collect();
        }

        public override void Collect()
        {
            // Stops a second collection, and any collection of a card that never became active.
            if(!this.isActive)
            {
                return;
            }

            this.isActive = false;

            if (CollectSound != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(CollectSound);
            }

            if (CollectParticle != null)
            {
                this.CollectParticle.gameObject.SetActive(true);
                this.CollectParticle.Play();
            }

            DailyChallengeManager.Instance.ItemCollected(this);
            base.Collect();

            if (this.RenderCard != null)
            {
                this.RenderCard.gameObject.SetActive(false);
            }

            // The object stays for two seconds after collection, so the particle started above can
            // play before DestroyObject removes it.
            this.Invoke("DestroyObject", 2f);
        }

        protected virtual void DestroyObject()
        {
            GameObject.Destroy(this.gameObject);
        }

        protected void RaiseOnDailyChallengeItemOutOfRange()
        {
            // The flag is set only when a listener exists, so without one the check repeats on
            // later frames.
            if(DailyChallengeCollectible.OnDailyChallengeItemOutOfRange != null && !this.notificatedOutOfRange)
            {
                this.notificatedOutOfRange = true;
                DailyChallengeCollectible.OnDailyChallengeItemOutOfRange(this.GetId());
            }
        }

        public virtual void SetId(DailyChallengeCollectibleType type)
        {
            this.Type = (int)type;
        }

        public virtual string GetId()
        {
            // Returns the enum name, for example SumoRed.
            return ((DailyChallengeCollectibleType)this.Type).ToString();
        }

        protected void InitCollectible()
        {
            // Without a RenderCard the item never becomes active, so it can be neither collected
            // nor reported out of range. A type outside the switch keeps its current material but
            // still activates.
            if(this.RenderCard != null)
            {
                switch((DailyChallengeCollectibleType)Type)
                {
                    case DailyChallengeCollectibleType.SumoBlue:
                        this.RenderCard.material = this.CardBlue;
                        break;
                    case DailyChallengeCollectibleType.SumoGreen:
                        this.RenderCard.material = this.CardGreen;
                        break;
                    case DailyChallengeCollectibleType.SumoOrange:
                        this.RenderCard.material = this.CardOrange;
                        break;
                    case DailyChallengeCollectibleType.SumoPurple:
                        this.RenderCard.material = this.CardPurple;
                        break;
                    case DailyChallengeCollectibleType.SumoRed:
                        this.RenderCard.material = this.CardRed;
                        break;
                }

                this.isActive = true;
            }
        }
    }
}
