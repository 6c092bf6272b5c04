/*
 * Counts the distinct obstacles and enemies passed over during one jump. StartCheckJump resets the
 * lists and turns checking on. While it is on and the character can't fly, each FixedUpdate casts
 * rays down to record them. On landing it stops checking and reports both counts through static
 * callbacks.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10PlayerJumpController : MonoBehaviour
    {
        /// <summary>
        /// Called with the number of distinct objects seen below the player during the jump that
        /// just ended.
        /// </summary>
        public static System.Action<int> OnJumpObstacles;
        public static System.Action<int> OnJumpEnemies;

        public bool CheckingJump = false;

        protected List<GameObject> JumpObstacles;
        protected List<GameObject> JumpEnemies;

        protected GameCharacter gameCharacter;
        protected PlayerControllerData data;
        
        /// <summary>
        /// Starts new lists each time, so counts never carry over between jumps.
        /// </summary>
        public virtual void StartCheckJump(GameCharacter _gameCharacter, PlayerControllerData _data)
        {
            gameCharacter = _gameCharacter;
            data = _data;
            JumpObstacles = new List<GameObject>();
            JumpEnemies = new List<GameObject>();
            CheckingJump = true;
        }

        protected void FixedUpdate()
        {
            // CheckingJump is tested first, so gameCharacter is not read while checking is off.
            if (CheckingJump && !gameCharacter.Config.JumpConfig.CanFly)
            {
           
                // Rays reach 20 units straight down, filtered by the "Obstacle" and "Enemy"
                // layers.
                RaycastHit[] hitObstacles = Physics.RaycastAll(transform.position, -Vector3.up, 20, LayerMask.GetMask("Obstacle"));
                RaycastHit[] hitEnemies = Physics.RaycastAll(transform.position, -Vector3.up, 20, LayerMask.GetMask("Enemy"));

                Debug.DrawRay(transform.position, -Vector3.up, Color.blue);

                // Only the first hit of each cast is recorded, and only if that object is not
                // already listed.
                if (hitObstacles != null && hitObstacles.Length > 0 && JumpObstacles != null && !JumpObstacles.Contains(hitObstacles[0].collider.gameObject))
                {
                    JumpObstacles.Add(hitObstacles[0].collider.gameObject);
                }
                if (hitEnemies != null && hitEnemies.Length > 0 && JumpEnemies != null && !JumpEnemies.Contains(hitEnemies[0].collider.gameObject))
                {
                    JumpEnemies.Add(hitEnemies[0].collider.gameObject);
                }
       
                // If the floor is touched on the first tick, the counts come from that single
                // sample.
                if (data.TouchingFloor)
                {
                   
                    CheckingJump = false;
                    if (OnJumpObstacles != null)
                    {
                        OnJumpObstacles(JumpObstacles.Count);
                    }
                    if (OnJumpEnemies != null)
                    {
                        OnJumpEnemies(JumpEnemies.Count);
                    }
                }
            }
        }
    }
}
