/*
 * Wildvine's character shows its tentacles during its skill and on request, and attacks enemies
 * with them. AttackWithTentacles accepts only objects on the "Enemy" layer. It switches the player
 * state, plays the attack particle and, after a delay, either moves a boss to another state or
 * hurts the enemy.
 */
using UnityEngine;
using System.Collections;
using ElvaLia;

namespace Eltanix 
{
	public class Ben10WildvineGameCharacter : Ben10GameCharacter 
	{
		public const string TRIGGER_SPECIAL_ATTACK = "SpecialAttack";

		public GameObject TentaclesContainer;
		public ParticleSystem AttackParticle;
		public AudioClip TentacleSFX;

		public override void PlaySkillSFX()
		{
			// The tentacles appear even when the base plays no skill sound because voice is
			// unavailable.
			if(TentaclesContainer != null)
			{
				TentaclesContainer.SetActive(true);
			}
			base.PlaySkillSFX();
		}

		public void ShowTentacles()
		{
			if(TentaclesContainer != null)
			{
				TentaclesContainer.SetActive(true);
			}

			if(TentacleSFX != null)
			{
				Ben10GameManager.Instance.SoundManager.PlaySound(TentacleSFX);
			}
		}

		public void HideTentacles()
		{
			if(TentaclesContainer != null)
			{
				TentaclesContainer.SetActive(false);
			}
		}

		public virtual void AttackWithTentacles(ModuleObject enemy, float delayToDestroy)
		{
			if(enemy != null && enemy.gameObject.layer == LayerMask.NameToLayer("Enemy"))
			{
				Ben10GameManager.Instance.PlayerManager.PlayerController.ChangeState((int)Ben10PlayerStateEnum.FourArms_Rage);

				if(AttackParticle != null)
				{
					AttackParticle.Play();
				}

				// The enemy is cast to DestructibleObject, so anything on the Enemy layer that
				// reaches this point has to be one.
				StartCoroutine(DestroyEnemy((DestructibleObject)enemy, delayToDestroy));
			}
		}

		protected IEnumerator DestroyEnemy(DestructibleObject enemy, float delay)
		{
			yield return new WaitForSeconds(delay);

			// A hex collider part isn't hurt directly. Its parent boss controller is sent to state
			// 6 instead, and nothing happens if no boss is found.
			if(enemy is Ben10EnemyHexColliderController)
			{
				Ben10BossEnemyController boss = enemy.GetComponentInParent<Ben10BossEnemyController>();
				if(boss != null)
				{
					boss.ChangeState(6);
				}
			}
			else
			{
				enemy.GetHurt(2, false);
			}
		}
	}
}
