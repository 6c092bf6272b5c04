/*
 * In-level chest pickup: Start shows or hides it according to IsVisible, and touching it collects
 * it. Collecting raises the collect event with the chest Id, plays the sound if one is set, runs
 * the base collect and then destroys the object. This order makes the event fire while the object
 * still exists.
 */
using UnityEngine;

namespace Eltanix
{
    public class GameChest : Eltanix.Ben10Collectible 
	{
		public string Id;
		public int GateId;
		public ChestCategory ChestCategory;
		public bool IsMandatory;
		public GameObject Chest;
        public bool IsVisible;
		
		                            #region Public Methods and Functions

		private void Start()
		{
            this.ShowChest(this.IsVisible);
		}

		#endregion
		#region Events Controllers
		
		protected void BindEvents()
		{
			
		}
		
		protected void UnBindEvents()
		{
			
		}
		
		#endregion
		public override void Collide(Collider collider)
		{
			base.Collide (collider);
            Collect();
            
		}
		  public override void  Collect()
		{
            RaiseOnCollect(this.Id);
			if(CollectSound != null)
				Ben10GameManager.Instance.SoundManager.PlaySound(CollectSound);
			base.Collect ();
			Destroy(this.gameObject);
		}
        public void ShowChest(bool Show)
        {
            // Disabling the collider as well as the visual child means a hidden chest cannot be
            // touched.
            Collider.enabled = Show;
            this.Chest.SetActive(Show);
        }
	}
}
