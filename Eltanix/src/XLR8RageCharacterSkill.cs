/*
 * Rage skill that, while running, periodically picks the nearest enemy in a box around the player
 * and steers the player to meet it. UseAction primes the timer so the first update checks at once,
 * and UpdateAction adds frame time and calls HitActions once MinTimeBetweenChecks is reached.
 * HitActions finds the closest eligible enemy and either handles a boss case or passes the enemy
 * to HitEnemy. HitEnemy chooses a lane move plus a jump or slide, then resets the timer. Init must
 * run first to create Targets and find the EnemyDetector.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
    public class XLR8RageCharacterSkill : RageCharacterSkill 
    {
        /// <summary>
        /// Enemies in this list are skipped when choosing a target.
        /// </summary>
        protected List<ModuleObject> Targets;
        protected Ben10EnemyDetector EnemyDetector;     
        protected float TimeFromLastCheck;

        [Header("Hit Configuration")]
        public Vector3 HitRangeRectExtents = Vector3.zero;
        public Vector3 HitRangeRectCenter = Vector3.zero;
        /// <summary>
        /// Half-width of the lateral window around an enemy inside which the player counts as lined
        /// up.
        /// </summary>
        public float XDetectionOffset = 0.3f;
        /// <summary>
        /// Seconds between target checks once a target has been handled.
        /// </summary>
        public float MinTimeBetweenChecks = 2.0f;
        
        public override void Init()
        {
            base.Init();
            this.Targets = new List<ModuleObject>();
            // Searched for in the player's hierarchy; when none is found HitActions does nothing.
            this.EnemyDetector = GameObjectUtils.GetComponentInHierarchy<Ben10EnemyDetector>(this.PlayerController.gameObject, true, true);
            this.TimeFromLastCheck = 0.0f;
        }

        /// <summary>
        /// Empty override, so this skill shows no particles through this hook.
        /// </summary>
        protected override void ActivateParticles(bool activate)
        {
   
        }

        protected override void UseAction()
        {
            // Starting at the threshold makes the first UpdateAction run a check immediately
            // instead of waiting.
            this.TimeFromLastCheck = this.MinTimeBetweenChecks;
            base.UseAction();      
        }

        protected override void UpdateAction(float deltaTime)
        {
            base.UpdateAction(deltaTime);
            if (this.IsActive && !this.IsReady)
            {
                this.TimeFromLastCheck += deltaTime;
                // The timer only returns to 0 when a target is handled, so a check runs every
                // update while no enemy is found.
                if (this.TimeFromLastCheck >= this.MinTimeBetweenChecks)
                {
                    HitActions();
                }
            }
        }
        
        protected virtual void HitActions()
        {
            // Repeats the state checks and also requires the skill state to be Active and a
            // detector to exist.
            if (this.IsActive && !this.IsReady && this.CurrentState == CharacterSkillState.Active && this.EnemyDetector != null)
            {
                List<ModuleObject> targets = this.EnemyDetector.EnemiesInArea<ModuleObject>(this.HitRangeRectExtents, Singleton<PlayerManager>.Instance.PlayerController.transform.position + this.HitRangeRectCenter, "Enemy");
                if (targets != null && targets.Count > 0)
                {
                    EnemyController closestEnemy = null;
                    // Keeps the enemy closest to this object by straight-line distance; candidates
                    // without an EnemyController or already in Targets are ignored.
                    foreach (ModuleObject target in targets)
                    {
                        if (target != null && !this.Targets.Contains(target))
                        {
                            EnemyController enemy = target.gameObject.GetComponent<EnemyController>();
                            if (enemy != null)
                            {
                                if(closestEnemy == null)
                                    closestEnemy = enemy;
                                else
                                {
                                    float currentDistance = Vector3.Distance(this.transform.position,closestEnemy.transform.position);
                                    float comparatorDistance = Vector3.Distance(this.transform.position,enemy.transform.position);
                                    if(currentDistance>comparatorDistance)
                                        closestEnemy = enemy;
                                }
                            }
                        }
                    }
                    if(closestEnemy != null)
                    {
                        // An enemy whose config id is "Boss_Hex" is not approached; the player
                        // just moves down and the timer restarts.
                        if(closestEnemy.Config != null && closestEnemy.Config.Id == "Boss_Hex")
                        {
                            PlayerController.MoveDown(null);
                            this.TimeFromLastCheck = 0.0f;
                        }else
                        {
                            HitEnemy(closestEnemy);
                        }
                        
                    }
                }
            }
        }
        protected virtual void HitEnemy(EnemyController enemy)
        {
            if (enemy != null)
            {
                Ben10EnemyBearController bear = enemy.GetComponent<Ben10EnemyBearController>();
                // Enemies without a bear controller are measured at their x plus half the track
                // width; enemies with one use their x as is.
                float enemyPos = bear == null? enemy.transform.position.x + Ben10GameManager.Instance.CurrentGameMode.TrackWidth/2: enemy.transform.position.x;
                float playerPos = this.PlayerController.transform.position.x;
                // Window around the enemy: an enemy at 1.0 with offset 0.3 gives 0.7 to 1.3. A
                // player at 2.0 then moves left, at 0.5 moves right, and at 1.0 stays in lane.
                float minOffset = enemyPos - XDetectionOffset;
                float maxOffset = enemyPos + XDetectionOffset;
               
                // When Config is set and EnemyConfig.Type is 1 or 3, the lane move is followed by
                // MoveUp.
                bool enemyIsBear =enemy.Config != null && (enemy.EnemyConfig.Type == 1 || enemy.EnemyConfig.Type == 3) ;
                Debug.LogError("[XLL8skill] Attaking Enemy: " + enemy.name + " -- "+enemyIsBear);               
                 Debug.LogError("[XLL8skill] Attaking Enemy: Pos enemy"+enemyPos + " player pos "+ playerPos + " min offset "+minOffset + " Max offset "+ maxOffset);

                if (playerPos > maxOffset)
                {
                    PlayerController.MoveLeft(null);
                    if (enemyIsBear)
                    {
                        Debug.LogError("[XLL8skill] Attaking LEFT - ONAIR");
                        PlayerController.MoveUp(null);
                    }else
                    {
                        Debug.LogError("[XLL8skill] Attaking LEFT");
                    }
                }
                else if (playerPos < minOffset)
                {
                    PlayerController.MoveRight(null);
                    if(enemyIsBear)
                    {
                        Debug.LogError("[XLL8skill] Attaking RIGHT - ONAIR");
                        PlayerController.MoveUp(null);
                    }else
                    {
                        Debug.LogError("[XLL8skill] Attaking RIGHT");
                    }
                }else
                {
                    // Already lined up: jump for those types, otherwise move down.
                    if (enemyIsBear)
                    {
                        Debug.LogError("[XLL8skill] Attaking UP - ONAIR");
                        PlayerController.MoveUp(null);
                    }else
                    {
                        Debug.LogError("[XLL8skill] Attaking FRONT");
                        PlayerController.MoveDown(null);
                    }
                }
                   

                // Restarting the timer spaces the next check by MinTimeBetweenChecks.
                this.TimeFromLastCheck = 0.0f;
            }
        }
    }
}
