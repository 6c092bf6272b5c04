/*
 * Finds enemies inside configured boxes around this component's transform and picks one to attack.
 * GetNearestEnemyAtLocation looks up the box for a location in LocationConfig and collects the
 * overlapping components through EnemiesAtLocation and EnemiesInArea. It keeps the closest result,
 * then drops it if a ray from the player's detector to that enemy hits another module object. The
 * current character's config can shift and shrink the box through GetZOffSetForCharacter, and
 * CheckIfUpgradeTrasnforambleObstacle filters each result list.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;
using System;

namespace Eltanix
{
    public class Ben10EnemyDetector : MonoBehaviour
    {
        /// <summary>
        /// GetDetectorDataByLocation takes the first entry whose Location matches, so later
        /// duplicates for the same location are ignored.
        /// </summary>
        public List<CollisionDetectorData> LocationConfig;

        public List<DestructibleObject> ObjectsToDestroy;

        protected List<ModuleObject> Enemies = new List<ModuleObject>();

        /// <summary>
        /// Swaps in a new empty Enemies list. Awake calls it, and a later call drops the old list
        /// reference.
        /// </summary>
        public void Init()
        {
            Enemies = new List<ModuleObject>();
        }

        private void Awake()
        {
            Init();
        }

        /// <summary>
        /// Returns null when the box holds no enemy or when the closest one is blocked. A blocked
        /// closest enemy does not fall back to the next closest.
        /// </summary>
        public ModuleObject GetNearestEnemyAtLocation(EnemyLocation location)
        {
            ModuleObject ne = null;
            List<ModuleObject> enemies = EnemiesAtLocation<ModuleObject>(location, "Enemy");
            float minDistance = float.MaxValue;
            foreach (ModuleObject enemy in enemies)
            {
                float distance = Vector3.Distance(transform.position, enemy.transform.position);
                // The comparison is strict, so on equal distances the enemy found first stays
                // selected.
                if (minDistance > distance)
                {
                    ne = enemy;
                    minDistance = distance;
                }
            }
            if (ne != null)
            {
                ne = ObjectsOnMyWay(ne) ? null : ne;
            }
            return ne;
        }

        public List<T> EnemiesAtLocation<T>(EnemyLocation location, string layerName = "Enemy") where T : MonoBehaviour
        {
            var enemies = new List<T>();
            CollisionDetectorData detectorData = GetDetectorDataByLocation(location);
            // The box is centred on the transform position plus BoxOffSet, and BoxExtends is
            // passed as the full size.
            enemies = EnemiesInArea<T>(detectorData.BoxExtends, transform.position + detectorData.BoxOffSet, layerName);
            return enemies;
        }

        public List<T> EnemiesInArea<T>(Vector3 areaExtents, Vector3 areaPosition = default(Vector3), string layerName = "Enemy") where T : MonoBehaviour
        {
            var enemies = new List<T>();
            Vector3 zOffSetCharacter = GetZOffSetForCharacter();
            // OverlapBox takes half extents, so the z offset changes both centre and size. With
            // ShorterEnemyDetection, a box of extents (2,2,10) centred at (0,0,5) gets centre
            // (0,0,3) and half extents (1,1,4), so it spans z -1 to 7 instead of 0 to 10. The
            // query has no layer mask, so the layer test happens per collider.
            Collider[] colliders = Physics.OverlapBox(areaPosition + zOffSetCharacter, (areaExtents + zOffSetCharacter) / 2);
            foreach (var collider in colliders)
            {
                T script = collider.gameObject.GetComponentInHierarchy<T>(true, false);
                // The layer is read from the object that holds the found component, not from the
                // collider's own object.
                if (script != null && script.gameObject.layer == LayerMask.NameToLayer(layerName))
                {
                    enemies.Add(script);
                }
            }
            enemies = CheckIfUpgradeTrasnforambleObstacle(enemies);
            return enemies;
        }

        public Vector3 GetZOffSetForCharacter()
        {
            Vector3 finalValue = Vector3.zero;
            GameCharacter currentCharacter = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter;
            if (currentCharacter.Config.AttackConfig.ShorterEnemyDetection)
            {
                finalValue = new Vector3(0, 0, -2);
            }
            return finalValue;
        }

        protected CollisionDetectorData GetDetectorDataByLocation(EnemyLocation location)
        {
            // When nothing matches, a newly constructed CollisionDetectorData is returned rather
            // than null.
            CollisionDetectorData finalData = new CollisionDetectorData();
            foreach (CollisionDetectorData data in LocationConfig)
            {
                if (data.Location == location)
                {
                    finalData = data;
                    break;
                }
            }
            return finalData;
        }

        public virtual void AddObjectsToDestroy(List<DestructibleObject> objects)
        {
            // Stores the caller's list reference itself, so ClearObjectsToDestroy empties that
            // same list for the caller too.
            ObjectsToDestroy = objects;
        }

        public virtual void ClearObjectsToDestroy()
        {
            ObjectsToDestroy.Clear();
        }

        /// <summary>
        /// Returns the input list unchanged only when the current character's Id is "Upgrade" and
        /// its special skill is Active. Otherwise it keeps only entries that have a ModuleObject
        /// component with NeedToBeFilter unset.
        /// </summary>
        public virtual List<T> CheckIfUpgradeTrasnforambleObstacle<T>(List<T> enemyList) where T : MonoBehaviour
        {
            List <T> finalList = new List<T>();
            bool notTransformableObstacle = !Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter.Id.Equals("Upgrade") 
                || (Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter.SpecialSkill.CurrentState != CharacterSkillState.Active);
            if (notTransformableObstacle)
            {
                foreach (T ts in enemyList)
                {
                    ModuleObject obs = ts.GetComponent<ModuleObject>();
                    if (obs != null && !obs.NeedToBeFilter)
                    {
                        finalList.Add(ts);
                    }
                }
            } else
            {
                finalList = enemyList;
            }
            return finalList;
        }

        protected bool ObjectsOnMyWay(ModuleObject enemy)
        {
            // A boss enemy is never treated as blocked.
            if(enemy != null && enemy.GetComponent<Ben10BossEnemyController>() != null)
            {
                return false;
            }
            // The ray starts at the player controller's detector and ends at the enemy's
            // AttackPosition, so only objects between those two points count.
            Vector3 currentPos = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.EnemyDetector.transform.position;
            Vector3 enemyPos = ((DestructibleObject)enemy).AttackPosition.position;
            Vector3 direction = Vector3.Normalize(enemyPos - currentPos);
            float distance = Vector3.Distance(enemyPos, currentPos);
            RaycastHit[] hits = Physics.RaycastAll(currentPos, direction, distance, LayerMask.GetMask(new string[] { "Default", "Obstacle" }));
            if (hits != null && hits.Length > 0)
            {
                foreach (RaycastHit ht in hits)
                {
                    // Any hit on the Default or Obstacle layers with a ModuleObject in its
                    // hierarchy counts as blocking.
                    ModuleObject mo = ht.collider.gameObject.GetComponentInHierarchy<ModuleObject>(true, true);
                    if(mo != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
