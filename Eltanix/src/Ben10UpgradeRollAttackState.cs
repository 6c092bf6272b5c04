/*
 * Runs the base roll attack with the current character in liquid form. StartState switches to
 * liquid form after the base start, and FinishState brings back human form after the base finish.
 * A hit on an object carrying the transformable component takes it over; any other hit goes to the
 * base handling.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix{
	/// <summary>
	/// Roll attack done in liquid form; a hit on a transformable object starts a takeover, and
	/// every other hit uses the base roll attack.
	/// </summary>
	public class Ben10UpgradeRollAttackState : Ben10CharacterRollAttackPlayerState
	{
		public Ben10UpgradeRollAttackState() : base()
		{
		}

		public override void StartState()
        {
            base.StartState();
			((UpgradeGameCharacter) Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter).LiquidTransform(0.0f, Vector3.zero);
        }

        public override void FinishState()
        {
            base.FinishState();
			((UpgradeGameCharacter) Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter).HumanTransform();
        }

		public override void OnHitModuleObject(CollisionData collisionData)
        {
            // collisionData and its HitInfo are read without a null check, so a hit must always
            // come with a collider.
            if (collisionData.HitInfo.gameObject.GetComponent<Ben10UpgradeTransformableObject>() != null)
            {
                Ben10UpgradeTransformableObject enemy = collisionData.HitInfo.gameObject.GetComponent<Ben10UpgradeTransformableObject>();
                // The object is marked and stored on the character before ChangeState runs. The
                // cast assumes the current character is an UpgradeGameCharacter, as StartState and
                // FinishState also do.
                enemy.AffectedByUpgrade();
				((UpgradeGameCharacter) Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter).SetObjectToTransform(enemy);
                ChangeState((int)Ben10PlayerStateEnum.UpgradeTranformation, true);
            }
            else
            {
                base.OnHitModuleObject(collisionData);
            }
        }
	}
}
