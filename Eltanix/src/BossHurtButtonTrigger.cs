/*
 * A crystal button that hurts the boss. It acts only if a boss is found and reports CanGetHurt. It
 * then applies Damage, passing itself as the source, raises the crystal animation, plays its
 * sound, and schedules EnableCristal three seconds later when a replacement object is set.
 * EnableCristal hides the animated crystal, shows the replacement and deactivates this trigger.
 * RestoreCollider finds a collider in the hierarchy on first use and re-enables it.
 */
using ElvaLia;
using UnityEngine;


namespace Eltanix
{
    public class BossHurtButtonTrigger: TriggerModuleObject
    {
        public int Index;
        public int Damage;
        public Animator CristalAnimator;
        public GameObject CristalDisable;
        public AudioClip SFX;
        public override void LaunchTrigger()
        {
            
            Ben10BossEnemyController boss = Object.FindObjectOfType<Ben10BossEnemyController>();
            if ((boss != null) && (boss.CanGetHurt))
            {
                boss.GetHurt(Damage,this);
                if (CristalAnimator !=null)
                {
                    CristalAnimator.SetTrigger("GoUp");
                }

                if (CristalDisable != null)
                {
                    // Invoke calls the method by name. EnableCristal uses CristalAnimator without
                    // a null check, so CristalAnimator must be assigned whenever CristalDisable
                    // is.
                    Invoke("EnableCristal", 3f);
                }
                
                if (SFX != null)
                {
                    Ben10GameManager.Instance.SoundManager.PlaySound(SFX);
                }
            }
        }

        public virtual void EnableCristal()
        {
            CristalAnimator.gameObject.SetActive(false);
            CristalDisable.gameObject.SetActive(true);
            // Deactivating this object prevents the button from firing again.
            this.gameObject.SetActive(false);
        }

        public virtual void RestoreCollider()
        {
            if (Collider == null)
            {
                Collider = GameObjectUtils.GetComponentInHierarchy<Collider>(gameObject);
            }

            if (Collider != null)
            {
                Collider.enabled = true;
            }
        }
    }
}
