/*
 * Collectible that broadcasts a collection, with an optional string id, to listeners of the static
 * OnCollect delegate.
 */
namespace Eltanix
{
    using UnityEngine;
    using ElvaLia;

    public class Ben10Collectible : Collectible
    {
        #region Variables
        public static System.Action<string> OnCollect; 
        #endregion

        public void RaiseOnCollect(string id = "")
        {
            if (OnCollect != null)
            {
                OnCollect(id);
            }
        }
    }
}
