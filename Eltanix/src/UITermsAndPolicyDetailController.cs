/*
 * Shows either the terms text or the policy text in a scrolling popup, picked by the static
 * IsPolicy flag that callers set before showing it; ShowPolicyOrTerms switches between them in
 * place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to manage the terms and poilcy on the popup
    /// </summary>
    public class UITermsAndPolicyDetailController : UIWindowController
    {

        public ScrollRect Scroll;

        public GameObject TermsText;

        public GameObject PolicyText;

        public static bool IsPolicy;


        protected override void OnEnable()
        {
            base.OnEnable();
            if (Scroll != null)
            {
                // 1 is the top of ScrollRect's normalized range, so each showing starts at the
                // top.
                Scroll.verticalNormalizedPosition = 1;
            }
            TermsText.SetActive(!IsPolicy);
            PolicyText.SetActive(IsPolicy);
        }

        public void ShowPolicyOrTerms(bool policy)
        {
            if (Scroll != null)
            {
                Scroll.verticalNormalizedPosition = 1;
            }
            TermsText.SetActive(!policy);
            PolicyText.SetActive(policy);
        }
    }
}
