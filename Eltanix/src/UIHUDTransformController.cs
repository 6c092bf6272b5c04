/*
 * One transformation option on the HUD. It knows its alien slot and shows that slot's avatar and
 * an optional tutorial arrow. On TransformIntoAlien it asks the TransformationManager to
 * transform, showing the character portrait first unless the player is dead.
 */
using UnityEngine;

namespace Eltanix
{
	public class UIHUDTransformController : UIBaseController 
	{
		public AlienSelectionPosition AlienPosition;
		public UIHUDCharacterPortraitController PortraitController;
		public bool RandomTransform;
		public UIHUDAlien Avatar;
		public GameObject Arrow;

		[HideInInspector]
		protected TransformationManager TransformationManager;

		public override void BindEvents ()
		{
			base.BindEvents ();
		}

		public override void UnBindEvents ()
		{
			base.UnBindEvents ();
		}

		public virtual void Init (TransformationManager transformationManager, bool forceLoad = false)
		{
			// Stored before LoadAvatarSprite, which reads the character at AlienPosition from it,
			// so the manager must not be null here.
			this.TransformationManager = transformationManager;
			LoadAvatarSprite();
			Init(forceLoad);
		}

		public override void InitControllers (bool forceLoad = false)
		{
			if(Avatar != null)
			{
				Avatar.Init(forceLoad);
			}
			SetArrow(false);
		}

		public virtual void SetShowed(bool showed)
		{
			gameObject.SetActive(showed);
		}

		public virtual void SetArrow(bool showed)
		{
			if(Arrow != null)
			{
				Arrow.SetActive(showed);
			}
		}

		public virtual void TransformIntoAlien()
		{
			if(TransformationManager != null)
			{
				AlienSelectionPosition position = AlienPosition;
				if(RandomTransform)
				{
						// Random.Range with int bounds excludes the upper one, so the position is
						// 0, 1 or 2, cast to AlienSelectionPosition.
						int randomPosition = Random.Range(0, 3);
						position = (AlienSelectionPosition)randomPosition;
				}

				string characterId = TransformationManager.GetCharacterAtPosition(position);
				if(PortraitController != null && !Ben10PlayerManager.Instance.IsDied())
				{
					PortraitController.ShowPortrait(characterId);
				}
				// The manager also receives whether the position was randomized.
				TransformationManager.TransformIntoAlien(position, RandomTransform);
			}
		}

		protected void LoadAvatarSprite()
		{
			string characterId = TransformationManager.GetCharacterAtPosition(AlienPosition);
			if(Avatar != null)
			{
				Avatar.CharacterDataId = characterId;
			}
		}
	}
}
