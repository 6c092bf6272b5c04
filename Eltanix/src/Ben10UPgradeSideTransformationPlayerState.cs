/*
 * Side attack variant that puts the character into its liquid form for the whole state and returns
 * it to human form at the end. When asked to attack affected enemies, it considers only the object
 * actually hit. A Ben10UpgradeTransformableObject is marked as affected, handed to the character
 * as the object to transform, and the state moves to UpgradeTranformation.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix{
    public class Ben10UPgradeSideTransformationPlayerState : Ben10CharacterSideAttackPlayerState{
        public Ben10UPgradeSideTransformationPlayerState() : base(){

        }
        public override void StartState()
        {
            // The base start runs first, then the liquid form is applied; the cast requires the
            // current character to be an UpgradeGameCharacter.
            base.StartState();
            ((UpgradeGameCharacter) Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter).LiquidTransform(0.0f, Vector3.zero);
        }
        public override void FinishState()
        {
            base.FinishState();
            ((UpgradeGameCharacter)Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter).HumanTransform();
        }


        protected override void AttackAffectedEnemies(CollisionData collisionData)
        {
            // If the hit has no hit info or no transformable component, nothing happens here and
            // no damage is dealt.
            if (collisionData != null && collisionData.HitInfo != null &&
            collisionData.HitInfo.gameObject != null)
            {
                Ben10UpgradeTransformableObject enemy = collisionData.HitInfo.gameObject.GetComponent<Ben10UpgradeTransformableObject>();
                if (enemy != null)
                {
                    enemy.AffectedByUpgrade();
                    ((UpgradeGameCharacter) Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter).SetObjectToTransform(enemy);
                    ChangeState((int)Ben10PlayerStateEnum.UpgradeTranformation, true);
                }
            }
        }
	}
}
