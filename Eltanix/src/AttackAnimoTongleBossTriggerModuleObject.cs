/*
 * Makes the object tagged "Boss" do a tongue attack when the trigger launches. AttackFront selects
 * TongleAttack, otherwise TongleAttackBack. Nothing happens if no object has that tag or it lacks
 * a Ben10AnimoBossController.
 */
using UnityEngine;

namespace Eltanix {
	public class AttackAnimoTongleBossTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region VARS

        /// <summary>
        /// True calls the boss's TongleAttack; false calls TongleAttackBack.
        /// </summary>
        public bool AttackFront;

        #endregion

        #region BASE METHODS

        public override void LaunchTrigger()
        {
            base.LaunchTrigger();
            this.MakeTongleAttack();
        }

        #endregion

        #region CUSTOM METHODS

        public virtual void MakeTongleAttack()
        {
            Ben10AnimoBossController _Boss = null;
            // FindGameObjectWithTag returns one tagged object, so with several objects tagged
            // "Boss" only that one is used.
            GameObject _BossObject = GameObject.FindGameObjectWithTag("Boss");
            if(_BossObject != null)
            {
                _Boss = _BossObject.GetComponent<Ben10AnimoBossController>();
                if(_Boss != null)
                {
                    if(this.AttackFront)
                    {
                        _Boss.TongleAttack();
                    }
                    else
                    {
                        _Boss.TongleAttackBack();
                    }
                }
            }
        }

        #endregion
    }
}
