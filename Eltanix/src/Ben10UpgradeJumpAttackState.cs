/*
 * Jump attack variant that wraps the inherited jump attack in the character's liquid form and
 * returns it to human form when the state finishes. A hit on a Ben10UpgradeTransformableObject
 * starts the upgrade transformation instead of an attack; every other hit goes to the base
 * handler.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix{
	public class Ben10UpgradeJumpAttackState : Ben10JumpAttackPlayerState
	{
		public Ben10UpgradeJumpAttackState() : base()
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
            if (collisionData.HitInfo.gameObject.GetComponent<Ben10UpgradeTransformableObject>() != null)
            {
                Ben10UpgradeTransformableObject enemy = collisionData.HitInfo.gameObject.GetComponent<Ben10UpgradeTransformableObject>();
                // The object is marked and registered with the character before the state change,
                // so it is already set when the transformation state starts.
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
