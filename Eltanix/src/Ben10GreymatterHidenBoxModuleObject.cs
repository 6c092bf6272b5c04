/*
 * Each time it is enabled, this coin-derived object fires "Appear" on the first Animator found on
 * itself or its children.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10GreymatterHidenBoxModuleObject : Ben10Coin
    {
        public void OnEnable()
        {
            Animator animator = gameObject.GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.SetTrigger("Appear");
            }
        }
    }
}
