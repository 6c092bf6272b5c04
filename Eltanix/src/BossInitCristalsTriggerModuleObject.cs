/*
 * When launched, fires the "GoUp" trigger on the right, left and center crystal animators. All
 * three must be assigned, since none is null-checked.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class BossInitCristalsTriggerModuleObject : TriggerModuleObject
    {
        public Animator CristalRightAnimator;
        public Animator CristalLeftAnimator;
        public Animator CristalCenterAnimator;
        public override void LaunchTrigger()
        {
            CristalRightAnimator.SetTrigger("GoUp");
            CristalLeftAnimator.SetTrigger("GoUp");
            CristalCenterAnimator.SetTrigger("GoUp");
        }
    }
}
