using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// UI HUD hit points controller.
	/// </summary>
	public class UIHUDHitPointsController :  UIBaseController, IUILiveController
    {
        /// <summary>
        /// Fill hit points image.
        /// </summary>
        public Image FillImage;

		public Image FillImageItem;

        /// <summary>
        /// Hit points per percetages.
        /// </summary>
        public List<float> HitPointsPerc;

		/// <summary>
		/// The current hit points.
		/// </summary>
		protected float CurrentHitPoints;

        /// <summary>
        /// The divided hit points. It contains the current player hit points and the max hit points alowed. 
        /// Used this way to obtain the position index of the fill hit points image sprite.
        /// </summary>
        protected List<float> DividedHitPoints;

		/// <summary>
		/// The max hit points.
		/// </summary>
        protected float MaxHitPoints;

		#region IUIController method implementation

		/// <summary>
		/// Init the specified forceLoad.
		/// </summary>
		/// <param name="forceLoad">If set to <c>true</c> force load.</param>
		public override void Init(bool forceLoad = false)
		{
            CurrentHitPoints = PlayerManager.Instance.GetPlayerLives();

			// Max hit points equal the number of entries in HitPointsPerc, one fill value per hit
			// point.
			MaxHitPoints = HitPointsPerc.Count;
			DividedHitPoints = Ben10GameManager.Instance.Ben10PlayerManager.GetDividedPlayerLives();

			base.Init(forceLoad);
			UpdateHitPointsCounter();
		}

		/// <summary>
		/// Init the controllers if any.
		/// </summary>
		/// <param name="forceLoad">If set to <c>true</c> force load.</param>
		public override void InitControllers(bool forceLoad = false)
		{
		}

		/// <summary>
		///Mono behaviour LateUpdate.
		/// </summary>
		protected virtual void LateUpdate()
		{
			// Polls lives every frame, so the display follows changes that raise no event.
			UpdateAction(Time.deltaTime);
		}

		public void UpdateAction(float deltaTime)
		{
            CurrentHitPoints = PlayerManager.Instance.GetPlayerLives();

			DividedHitPoints = Ben10GameManager.Instance.Ben10PlayerManager.GetDividedPlayerLives();

			UpdateHitPointsCounter();
		}

		/// <summary>
		/// Binds the events.
		/// </summary>
		public override void BindEvents()
		{
			base.BindEvents();
			PlayerController.OnHitPointLost += HandleOnHitPointLost;
		}

		/// <summary>
		/// Unbind the events.
		/// </summary>
		public override void UnBindEvents()
		{
			PlayerController.OnHitPointLost -= HandleOnHitPointLost;
			base.UnBindEvents();
		}
		#endregion

		/// <summary>
		/// Updates the hit points counter.
		/// </summary>
		public virtual void UpdateHitPointsCounter()
		{
			if (FillImage != null && FillImageItem != null)
			{
				// Clamps to 1..MaxHitPoints so it can index HitPointsPerc; zero lives still shows
				// the first entry.
				if (CurrentHitPoints > MaxHitPoints)
				{
					CurrentHitPoints =  MaxHitPoints;
				}

				if (CurrentHitPoints <= 0)
				{
					CurrentHitPoints = 1;
				}

                // A difference below 1 (item lives at least the character's) has no index, so the
                // current value is used; for example current 5 and max 3 gives index 1.
                float difference = (int)DividedHitPoints[(int)EDividedLivesNames.CurrentLives] - (int)DividedHitPoints[(int)EDividedLivesNames.MaxLives];
                float maxHPPerc = difference >= 1 ? HitPointsPerc[(int)difference - 1] : HitPointsPerc[(int)CurrentHitPoints - 1];
                float currentHPPerc = HitPointsPerc[(int)CurrentHitPoints - 1];


                // FillImageItem shows the full current value and FillImage the lower part;
                // otherwise both show the current value.
                if (currentHPPerc > maxHPPerc){
                    FillImageItem.fillAmount = currentHPPerc;
                    FillImage.fillAmount = maxHPPerc;
                }else{
                    FillImage.fillAmount = currentHPPerc;
					FillImageItem.fillAmount = currentHPPerc;
                }
			}
		}

		/// <summary>
		/// Raises the on hit point lost event.
		/// </summary>
		/// <param name="hitPointsLeft">Hit points left.</param>
		protected virtual void HandleOnHitPointLost(int hitPointsLeft)
		{
            // An event value can be later overwritten by the next LateUpdate poll.
            CurrentHitPoints = hitPointsLeft;
			UpdateHitPointsCounter();
		}
	}
}
