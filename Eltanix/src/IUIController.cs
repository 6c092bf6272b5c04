using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// IUI controller. All UI controllers will handle this logic
	/// </summary>
	public interface IUIController
	{
		/// <summary>
		/// forceLoad is optional; callers that omit it pass false.
		/// </summary>
		void Init (bool forceLoad = false);

		void InitControllers (bool forceLoad = false);

		void BindEvents ();

		void UnBindEvents ();

		void PlaySoundEffect (AudioClip soundClip);
	}

}
