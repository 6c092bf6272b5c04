/*
 * Hurt state layered on running. The player keeps running as in RunPlayerState but ignores further
 * hurt collisions. It blinks by toggling the "_hit" float on one material every 0.1 s, and a hit
 * particle is attached on entry. Update counts InvulnerableTime down and switches back to Run at
 * zero. FinishActions stops the blink and cancels the pending toggles.
 */
using UnityEngine;

namespace ElvaLia
{
    public class LoseLifePlayerState : RunPlayerState
    {
        #region Attributes
        /// <summary>
        /// Variables.
        /// </summary>
        
        /// Variables matriz
        protected Material PlayerMaterial;

        /// Variables públicos
        public GameObject HitParticle;

        /// Variables max
        public float InvulnerableTime = 1.0f;
        
        /// Atributos API
        public string HitShaderName = "Shader Forge/shd_halflambert";
        #endregion
        
        public LoseLifePlayerState():
            base()
        {
            
        }
        
        #region Events
        /// Colisiones.
        protected override void OnCollisionActionHurt(CollisionData data){}
        #endregion

        #region State Methods
        /// State Methods.
        protected override void StartActions()
        {
            // Run setup comes first, so speed and lane handling carry on unchanged.
            base.StartActions();
            
            if (PlayerController.CurrentCharacter != null)
            {
                /// Parpadeo material player
                PlayerMaterial = GetHitMaterial();
                if (PlayerMaterial != null)
                {
                    StartHitEffect();
                }

                /// Prefab efecto golpe
                if (HitParticle != null)
                {
                    GameObject newParticle = GameObject.Instantiate(HitParticle, PlayerController.transform.position + Vector3.back, Quaternion.identity) as GameObject;
                    // Parented to the player so the effect travels with it; spawned one unit
                    // behind.
                    newParticle.transform.SetParent(PlayerController.gameObject.transform);
                }
            }
        }

        protected override void Update()
        {
            base.Update();

            // Counts down by frame time, so 1.0 lasts about 60 frames at 60 fps.
            InvulnerableTime -= Time.deltaTime;
            if(InvulnerableTime <= 0)
            {
                // Returning to plain running ends the blink through FinishActions.
                ChangeState((int)Eltanix.Ben10PlayerStateEnum.Run);
            }
        }

        protected override void FinishActions()
        {
            base.FinishActions();

            // StopHitEffect clears the blink; the pending calls are then cancelled so it stops
            // when the state ends.
            if (PlayerController.CurrentCharacter != null)
            {
                /// Parpadeo matiral.
                StopHitEffect();
            }
            CancelInvoke("StartHitEffect");
            CancelInvoke("StopHitEffect");
            PlayerMaterial = null;
        }
        #endregion
        
        /// Métodos para parpadeo player
        protected virtual Material GetHitMaterial()
        {
            Material returnMaterial = null;
            
            if(PlayerController.CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>() != null)
            {
                // Renderer.materials returns this renderer's own material instances, so setting
                // "_hit" does not touch other objects that share the asset.
                Material[] materials = PlayerController.CurrentCharacter.GetComponentInChildren<SkinnedMeshRenderer>().materials;
                
                if(materials != null && materials.Length > 0)
                {
                    foreach (Material material in materials)
                    {
                        // The first material whose shader name equals HitShaderName exactly is
                        // used. If none matches, the result is null and there is no blink.
                        if (material.shader.name == HitShaderName)
                        {
                            returnMaterial = material;
                            break;
                        }
                    }
                }
            }
            
            return returnMaterial;
        }
        
        /// Hit
        protected virtual void StartHitEffect()
        {
            if (PlayerMaterial != null)
            {
                PlayerMaterial.SetFloat ("_hit", 1f);
                // StartHitEffect and StopHitEffect schedule each other, giving a 0.2 s on-off
                // cycle. It ends only when PlayerMaterial is null or the invokes are cancelled.
                Invoke("StopHitEffect", 0.1f);
            }
        }
        
        protected virtual void StopHitEffect()
        {
            if (PlayerMaterial != null)
            {
                PlayerMaterial.SetFloat ("_hit", 0);
                Invoke("StartHitEffect", 0.1f);
            }
        }
    }
}
