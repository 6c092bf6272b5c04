using System;
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Gate that only some characters can open. Opened by a valid character (any when
	/// ValidCharacters is empty), it lets the character react and counts as activated; otherwise
	/// it is a plain obstacle.
	/// </summary>
	public class GateModuleObject : ModuleObject
	{
		public static event Action OnGateActivated = null;

		public List<string> ValidCharacters = new List<string>();
		public GatePosition GatePosition = GatePosition.Center;

		/// <summary>
		/// Links the gate with a chest behind it.
		/// </summary>
		[HideInInspector]
		public int GateId = 0;

		[HideInInspector]
		public bool IsActivated = false;

		/// <summary>
		/// True when the gate handled the collision (it opened); false leaves the collision to
		/// the usual obstacle handling.
		/// </summary>
		public virtual bool ApplyAction()
		{
			GameCharacter character = Singleton<GameManager>.Instance.PlayerManager.PlayerController.CurrentCharacter;

			if (IsActivated)
			{
				return true;
			}

			if (character == null || (ValidCharacters.Count > 0 && !ValidCharacters.Contains(character.Id)))
			{
				return false;
			}

			IsActivated = true;

			if (Collider != null)
			{
				Collider.enabled = false;
			}

			if (character is Ben10GameCharacter)
			{
				((Ben10GameCharacter)character).CollisionWithGate(this);
			}

			if (OnGateActivated != null)
			{
				OnGateActivated();
			}

			return true;
		}
	}
}
