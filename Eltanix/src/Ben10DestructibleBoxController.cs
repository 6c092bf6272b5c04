/*
 * Runs a breakable box that can be thrown forward along z on a height curve and that breaks when
 * it arrives or when GetHurt is called. ThrowObject sets the distance, disables the main collider
 * and sets GoBack, and Update then moves the box each frame until the distance is covered and
 * calls GetHurt(1). Breaking fires the animator trigger, reparents and plays the particle, plays
 * the sound and schedules ten coin spawns. It also credits coins to the score, hides the box and
 * destroys it after DestroyDelay. A continue-game event turns the box colliders back on, and its
 * handler is removed in both DestroyBox and OnDestroy.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10DestructibleBoxController : ElvaLia.DestructibleObject
    {
        public const string TRIGGER_BREAK_BOX = "Break";
        /// <summary>
        /// This is the amount credited through CollectCoins, and it does not depend on the ten coin
        /// objects that CreateCoins spawns.
        /// </summary>
        public const float COINS_FOR_DESTROY = 10;

        public Animator Animator;
        public GameObject BoxMesh;
        public GameObject Coin;
        public ParticleSystem CoinsParticle;

        public float DestroyDelay = 0.2f;

        /// <summary>
        /// This is the distance already travelled. It starts from the inspector value, so a nonzero
        /// start shortens the trip to TotalDistance.
        /// </summary>
        public float GoBackDistance = 0;
        public float GoBackSpeed = 100;

        public AnimationCurve MoveCurve;
        public float CurveHeight;

        public EnemyEnviromentCollisionDetector EnviromentDetector;

        public bool CanBeDestroyedWithBen = false;

        /// <summary>
        /// ThrowObject overwrites this when given a nonzero target. Otherwise the default of 100 is
        /// used, which at the default GoBackSpeed of 100 takes about one second.
        /// </summary>
        protected float TotalDistance = 100;
        /// <summary>
        /// These are the seconds since GoBack started. Update samples the curve at half this value,
        /// so the curve's 0 to 1 range covers two seconds of flight.
        /// </summary>
        protected float CurrentTime = 0;
        /// <summary>
        /// This holds the curve height applied last frame, so each frame adds only the change in
        /// height and not the full height again.
        /// </summary>
        protected float LastHeight = 0;

        protected bool GoBack;

        protected override void Awake()
        {
            base.Awake();

            UI_ContinueGameController.OnContinueGame += Ben10DiePlayerState_OnContinueGame;
        }

        private void OnDestroy()
        {
            UI_ContinueGameController.OnContinueGame -= Ben10DiePlayerState_OnContinueGame;
        }

        private void Update()
        {
            if (GoBack)
            {
                // For example, at GoBackSpeed 100 and a deltaTime of 0.02 the box advances 2 units
                // along z this frame.
                float movement = (Time.deltaTime * GoBackSpeed);

                CurrentTime += Time.deltaTime;

                GoBackDistance += movement;

                // For example, one second into the throw samples the curve at 0.5, and the result
                // is then scaled by CurveHeight.
                float height = MoveCurve.Evaluate(CurrentTime/2)*CurveHeight;
                float heightMovement = height - LastHeight;

                // GoBack is cleared before GetHurt so that Update stops moving the box. The final
                // frame's step is not applied.
                if (GoBackDistance >= TotalDistance)
                {
                    GoBack = false;
                    GetHurt(1);
                }
                else
                {
                    transform.position += new Vector3(0, heightMovement, movement);
                }

                LastHeight = height;
            }
        }

        public override void GetHurt(int attack, bool applyPushIfPossible = true)
        {
            if (Animator != null)
            {
                Animator.SetTrigger(TRIGGER_BREAK_BOX);
            }

            if (DestructionParticle != null)
            {
                DestructionParticle.gameObject.SetActive(true);

                // Reparenting to the player keeps the particle alive when this GameObject is
                // destroyed, and the particle then follows the player.
                DestructionParticle.gameObject.gameObject.transform.SetParent(Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform);

                DestructionParticle.Play();
            }
	   
            if (DestructionSFX != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(DestructionSFX);
            }

            // This schedules ten CreateCoins calls at 0.0, 0.1 and so on up to 0.9 seconds.
            for (int i = 0; i < 10; i++)
            {
                Invoke("CreateCoins", i * 0.1f);
            }

            Ben10GameManager.Instance.Ben10ScoreManager.CollectCoins(COINS_FOR_DESTROY, 1);

            // The mesh and colliders are turned off at once, so the box cannot be hit again while
            // it waits for DestroyBox.
            DisableBox();

            Invoke("DestroyBox", DestroyDelay);
        }

        public virtual void ThrowObject(Vector3 position)
        {
            if (position != Vector3.zero)
            {
                // The trip length is the z offset of the target. For example, a target at z 150
                // and a box at z 120 gives 30 units.
                TotalDistance = position.z - transform.position.z;
            }

            // Only the first BoxCollider found is disabled here, while DisableBox turns off every
            // BoxCollider.
            gameObject.GetComponent<BoxCollider>().enabled = false;

            EnviromentDetector.gameObject.SetActive(true);

            GoBack = true;
        }

        public virtual void DisableBox()
        {
            BoxMesh.SetActive(false);

            var colliders = this.GetComponents<BoxCollider>();

            foreach(var collider in colliders)
            {
                collider.enabled = false;
            }
        }

        public virtual void DestroyBox()
        {
            // OnDestroy removes the handler again, which is harmless because removing a handler
            // that is not subscribed leaves a C# event unchanged.
            UI_ContinueGameController.OnContinueGame -= Ben10DiePlayerState_OnContinueGame;
            
            Destroy(gameObject);
        }

        public virtual void CreateCoins()
        {
            GameObject createdCoin = (GameObject)Instantiate(Coin);

            // Each coin gets a random x from the box x to 3 units right of it and a random y from
            // 0.2 below to 3 above it, at the box's z.
            createdCoin.transform.position = new Vector3(Random.Range(transform.position.x, transform.position.x + 3), Random.Range(transform.position.y-0.2f, transform.position.y + 3), transform.position.z);

            createdCoin.SetActive(true);

            createdCoin.GetComponent<Ben10Coin>().MoveToPosition(Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform);
        }

        public virtual void Ben10DiePlayerState_OnContinueGame()
        {
            // Unity's overloaded equality makes this false once the object is destroyed, so a
            // leftover subscription does nothing.
            if (this != null)
            {
                var colliders = this.GetComponents<BoxCollider>();

                foreach (var collider in colliders)
                {
                    collider.enabled = true;
                }
            }
        }
    }
}
