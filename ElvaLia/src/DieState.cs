/*
 * Final player state on death. It ignores every input and collision event and plays the death
 * effects once on entry. After a delay it loads the selection scene. StartActions plays the sound
 * and hit particle, pulls the camera back, starts the shake and schedules NotificateDie. Update
 * holds the character controller still while that delay runs.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace ElvaLia
{
    public class DieState: PlayerState
    {
        // Prefabs
        public GameObject HitParticle;

        // Die
        public float NotifDieTimeOffset = 1f;

        #region Events
        /// Base events.
        public override void OnJump(){}
        public override void OnRoll(){}

        /// Touch inputs events.
        public override void OnTap(){}
        public override void OnDoubleTap(){}
        
        /// Keyboard inputs events.
        public override void OnChangeLane(ChangeLaneDirection _direction){}

        /// Collisions
        public override void OnHitModuleObject(CollisionData collisionData) {}

        // Colisiones
        protected override void OnCollisionActionNone(CollisionData data) { }
        protected override void OnCollisionActionRun(CollisionData data) { }
        protected override void OnCollisionActionBlock(CollisionData data) { }
        protected override void OnCollisionActionHurt(CollisionData data) { }
        protected override void OnCollisionActionReturn(CollisionData data) { }

        public override void OnHitCollectible(CollisionData collisionData) { }
        public override void OnHitFloor(CollisionData collisionData) { }
        public override void OnHitProjectile(CollisionData collisionData) { }
        public override void OnHitTrigger(CollisionData collisionData) { }
        public override void OnHitTutorial(CollisionData collisionData) { }
        #endregion

        #region State Methods
        /// State Methods.
        protected override void StartActions()
        {
            base.StartActions();


            // The sound plays only when the controller id is exactly "DefaultController"; any
            // other controller config dies without it.
            if (SFX != null && PlayerController.Config.ControllerId.Equals("DefaultController"))
            {
                GameManager.Instance.SoundManager.PlaySound(SFX);
            }


            if(HitParticle!= null)
            {
                // Spawned one unit above the player and not parented, so it stays where the death
                // happened.
                GameObject.Instantiate(HitParticle, PlayerController.transform.position + Vector3.up, Quaternion.identity);
            }


            // Pulls the follow camera back to a fixed (0, 0, -5) offset before the shake starts.
            Camera.main.gameObject.GetComponent<FollowTarget>().ChangeCameraOffset(new Vector3(0,0,-5), true);

            Camera.main.gameObject.GetComponent<CameraShake>().enabled = true;

            // Invoke finds the method by its name string, so renaming NotificateDie would silently
            // stop the scene change.
            Invoke("NotificateDie", NotifDieTimeOffset);
        }

        protected override void FinishActions()
        {
            base.FinishActions();
            // Metodos al finalizar
        }

        protected virtual void Update()
        {

            // A zero move each frame keeps the controller in place. Unlike the other states, this
            // runs without checking IsStarted or IsPaused.
            PlayerController.CharacterController.Move(Vector3.zero);
        }
        #endregion

        protected virtual void NotificateDie()
        {
            
            // Loading by name replaces the current scene, which ends this state along with it.
            SceneManager.LoadScene("SelectHUDScene");
        }
    }
}
