using UnityEngine;
using System.Collections;
using ElvaLia;


namespace Eltanix
{
	
	public class ShootCharacterSkill : Ben10GameCharacterSkill {

        /// <summary>
        /// The path to the projectiles resources folder 
        /// </summary>
        public const string PROJECTILES_PATH = "Models/Projectiles/";

        /// <summary>
        /// The fire origin.
        /// </summary>
        public Transform ShotSource;
         
        /// <summary>
        /// The delay for the projectile to be shot from the moment 
        /// when the skill is activated.
        /// </summary>
        public float ShootProjectileDelay = 1;

        /// <summary>
        /// The projectile path.
        /// </summary>
        protected string ProjectilePath;

        /// <summary>
        /// Indicates the enemies in area in order to select one to destroy
        /// </summary>
        public bool DetectEnemies = true;

        /// <summary>
        /// The projectile prefab.
        /// </summary>
        protected CharacterProjectile ProjectilePrefab;

        /// <summary>
        /// The enemy detector.
        /// </summary>
        protected Ben10EnemyDetector EnemyDetector;

        /// <summary>
        /// Executed once on initialization to setup the skill.
        /// </summary>
        public override void Init()
        {
            base.Init();

            // Resources path is the fixed folder plus the current character's projectile path;
            // Init must run after the character is set.
            ProjectilePath = PROJECTILES_PATH + PlayerManager.Instance.PlayerController.CurrentCharacter.Config.AttackConfig.ProjectilePath;
            ProjectilePrefab = Resources.Load<CharacterProjectile>(ProjectilePath);
            EnemyDetector = GameObjectUtils.GetComponentInHierarchy<Ben10EnemyDetector>(PlayerController.gameObject);

            if (ShotSource == null)
            {
                // Without a configured source, shots come from the current character's transform.
                ShotSource = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter.transform;
            }
        }

		/// <summary>
        /// Starts the use of the skill. On UseAction execute.
        /// </summary>
		protected override void UseAction()
		{
			base.UseAction();
            if(EnemyDetector != null && DetectEnemies)
            {
                // Only an enemy straight ahead is targeted; otherwise the shot uses the default
                // zero destination.
                ModuleObject nearestEnemy = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.Straight);
                if(nearestEnemy != null && ProjectilePrefab != null)
                {
                    // The nearest enemy is assumed to be a DestructibleObject; the cast throws
                    // otherwise.
                    Vector3 destination = ((DestructibleObject)nearestEnemy).AttackPosition.position;
                    StartCoroutine(ShootProjectileCoroutine(ShotSource.transform,destination));
                }
                else
                {
                    StartCoroutine(ShootProjectileCoroutine(ShotSource.transform));
                }
            }
            else
            {
			    StartCoroutine(ShootProjectileCoroutine(ShotSource.transform));
            }

		}
		
		/// <summary>
		/// Coroutine for shooting projectile
		/// </summary>
		/// <returns>The projectile coroutine.</returns>
		/// <param name="shotSource">Shot source.</param>
		/// <param name="destination">Destination of the shot (leave it null/empty for default behavior).</param>
		protected virtual IEnumerator ShootProjectileCoroutine(Transform shotSource, Vector3 destination = new Vector3())
		{
			// Position is read after the delay, so the shot comes from where the source is at
			// firing time.
			yield return new WaitForSeconds(ShootProjectileDelay);
			ShootProjectile(shotSource.position, destination);
		}
		
		/// <summary>
		/// Coroutine for shooting projectile
		/// </summary>
		/// <returns>The projectile coroutine.</returns>
		/// <param name="shotPosition">Shot position.</param>
		/// <param name="destination">Destination of the shot (leave it null/empty for default behavior).</param>
		protected virtual IEnumerator ShootProjectileCoroutine(Vector3 shotPosition = new Vector3(), Vector3 destination = new Vector3())
		{
			yield return new WaitForSeconds(ShootProjectileDelay);
			ShootProjectile(shotPosition, destination);
		}

		/// <summary>
		/// Shoots the projectile.
		/// </summary>
		/// <param name="shotPosition">Shot position.</param>
		protected virtual void ShootProjectile(Vector3 shotPosition = new Vector3(), Vector3 destination = new Vector3())
		{
			// ProjectilePrefab is used unchecked; a failed resource load makes this throw.
			CharacterProjectile projectileInstance = Instantiate(ProjectilePrefab);
			// The passed shotPosition is replaced, so every shot starts 1 unit above and 1.5 ahead
			// of the player.
			shotPosition = new Vector3(PlayerController.transform.position.x, PlayerController.transform.position.y + 1, PlayerController.transform.position.z + 1.5f);
            projectileInstance.transform.position = shotPosition;
			projectileInstance.SetDestination(destination);
            projectileInstance.SetActive(true);
		}
	}
}
