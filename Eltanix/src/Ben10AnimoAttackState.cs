/*
 * Tongue attack. StartState aims a point straight behind the tongue target, shifted sideways by
 * the player's lane, and raises the tongue speed by the run speed. Update waits out Delay, then
 * shows the tongue and plays its sound once. It pushes the tongue target back along -z until that
 * point's z is reached, swaps the lane's scene barrel for the barrel held on the tongue, then
 * pulls the tongue forward. Once the tongue is back at the boss, it hides the tongue and the
 * barrel and switches to AdvanceFaster.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoAttackState : BossEnemyState
    {
        public AudioClip TongueSFX;
        /// <summary>
        /// This is the same Transform as the controller's tongue target, so it moves with the
        /// tongue. Only its position at StartState feeds the destination.
        /// </summary>
        protected Transform InitialTongleTransform;
        protected Vector3 TongleDestination;
        protected bool GoBack;
        public float TongueDistance = 30f;
        public float TongueSpeed = 100f;
        protected float Delay = 0.8f;
        /// <summary>
        /// The default tag is used when the player is in lane 1. Lanes below 1 use the left tag and
        /// lanes above 1 use the right tag.
        /// </summary>
        protected string BarrelTag = "AnimoBarrel";

        public override void StartState()
        {
            Debug.LogError("LAGARTO ATACA CON LENGUA");
            ((Ben10AnimoBossController)BossController).DustParticle.Stop();
            InitialTongleTransform = ((Ben10AnimoBossController)BossController).TongleTargetTransform;

            int AnimoState = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.Data.ActualLane;

            Vector3 offset = new Vector3(0, 0, 0);

            if (AnimoState < 1)
            {
                offset= new Vector3(-3, 0, 0);
                BarrelTag = "AnimoBarrelLeft";
            }
            else if (AnimoState > 1)
            {
                offset = new Vector3(3, 0, 0);
                BarrelTag = "AnimoBarrelRight";
            }

            // Vector3.back is (0,0,-1). A tongue target at z 10 with the default distance of 30
            // gives a destination z of -20. Update compares only the z of this point.
            TongleDestination = InitialTongleTransform.position + Vector3.back * TongueDistance + offset;
            // With the default 100 and a run speed of 15, the tongue moves at 115 units per
            // second.
            TongueSpeed += Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Config.MoveConfig.RunSpeed;
            ((Ben10AnimoBossController)BossController).AnimoAnimator.SetTrigger(AnimationTriggers[0]);

            base.StartState();
        }

        private void Update()
        {
            Delay -= Time.deltaTime;
            if (Delay <= 0)
            {


                // The activeSelf check makes activation and the sound happen once per extension
                // rather than every frame.
                if (!((Ben10AnimoBossController)BossController).TongleGameObject.activeSelf)
                {
                    ((Ben10AnimoBossController)BossController).TongleGameObject.SetActive(true);
                    if (TongueSFX != null)
                    {
                        Ben10GameManager.Instance.SoundManager.PlaySound(TongueSFX);
                    }
                }
                float speed = Time.deltaTime * TongueSpeed;

                // The tongue is still extending while it has not passed the destination z and is
                // not returning.
                if (((Ben10AnimoBossController)BossController).TongleTargetTransform.position.z >= TongleDestination.z && !GoBack)
                {

                    ((Ben10AnimoBossController)BossController).TongleTargetTransform.position += Vector3.back * speed;
                }
                else if (((Ben10AnimoBossController)BossController).TongleTargetTransform.position.z <= TongleDestination.z && !GoBack)
                {
                    GoBack = true;

                    // FindGameObjectWithTag returns one active object with the tag, or null. If
                    // none is found, only the tongue barrel appears.
                    GameObject Barrel = GameObject.FindGameObjectWithTag(BarrelTag);

                    if (Barrel != null)
                    {
                        Barrel.SetActive(false);
                    }

                    ((Ben10AnimoBossController)BossController).TongleBarrel.SetActive(true);
                }

                if (GoBack)
                {
                    ((Ben10AnimoBossController)BossController).TongleTargetTransform.position += Vector3.forward * speed;
                }

                if (GoBack)
                {
                    // Retraction ends once the tongue target is level with or ahead of the boss
                    // along z.
                    if (((Ben10AnimoBossController)BossController).TongleTargetTransform.position.z >= ((Ben10AnimoBossController)BossController).transform.position.z)
                    {
                        ChangeState((int)BossStateEnum.AdvanceFaster);
                        ((Ben10AnimoBossController)BossController).TongleBarrel.SetActive(false);
                        ((Ben10AnimoBossController)BossController).TongleGameObject.SetActive(false);
                        Delay = 1;
                    }
                }

            }
        }
    }
}
