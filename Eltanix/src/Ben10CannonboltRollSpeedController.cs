/*
 * Drives the "_Speed" float on Cannonbolt's material from player-state changes. Init takes the
 * renderer's material, records its starting speed and subscribes to the static state-started
 * event. Each new state then either applies a per-character tweak value or restores that starting
 * speed. OnDestroy removes the subscription. ChangeParameter is a coroutine that eases the stored
 * speed toward a target one frame at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	public class Ben10CannonBoltRollSpeedController : MonoBehaviour
	{

		public Renderer CannonboldRenderer;
		public string ParameterId = "RollSpeed";
		public float changeSpeed = 0.5f;


		protected Material cannonboldMaterial;
		public float defaultSpeed;
		public float currentSpeed;
		
		public bool IsInitialized;


		public void Init(){
			PlayerState.OnPlayerStateStarted += Ben10PlayerState_OnPlayerStateStarted;
			// Unity's Renderer.material gives this renderer its own instance, so speed changes
			// stay on this object.
			cannonboldMaterial = CannonboldRenderer.material;
			defaultSpeed = cannonboldMaterial.GetFloat("_Speed");
			currentSpeed = defaultSpeed;
			IsInitialized = true;
		}
		

		void OnDestroy() {
			PlayerState.OnPlayerStateStarted -= Ben10PlayerState_OnPlayerStateStarted;
		}

		
		private void Ben10PlayerState_OnPlayerStateStarted(PlayerState currentState) 
		{
			// The exact type comparison sends a config of a type derived from
			// Ben10PlayerStateConfig to the restore branch.
			if(currentState.StateConfig != null && currentState.StateConfig.GetType() == typeof(Ben10PlayerStateConfig) &&
			   ((Ben10PlayerStateConfig)currentState.StateConfig).TweakConfigParameters != null )
			{
				List<TweakConfigState> states = ((Ben10PlayerStateConfig)currentState.StateConfig).TweakConfigParameters;
				
				if (states.Count > 0)
				{
					foreach (TweakConfigState st in states)
					{
						// Only the first entry matching both the current character's id and
						// ParameterId is applied. If none match, the speed keeps its present
						// value.
						if(st.AlienId == Ben10GameManager.Instance.PlayerManager.PlayerController.CurrentCharacter.Id && st.Parameter == ParameterId)
						{
							cannonboldMaterial.SetFloat("_Speed", st.Value);
							break;
						}
					}
				}
			}
			else{
				// Any state without Eltanix tweak parameters restores the speed read at Init.
				cannonboldMaterial.SetFloat("_Speed", defaultSpeed);
			}
		}

		IEnumerator ChangeParameter(float newValue){
			if (IsInitialized) {
				if(cannonboldMaterial != null ){
					
					while(currentSpeed != newValue ){
						
						// Example: currentSpeed 1, newValue 2, changeSpeed 0.5 and a 0.02 s frame
						// give t = 0.01, so currentSpeed becomes 1.01.
						currentSpeed = Mathf.Lerp(currentSpeed, newValue , changeSpeed * Time.deltaTime);                  
						
						cannonboldMaterial.SetFloat("_Speed", currentSpeed);
						yield return null;
					}
				}
			}
			yield return null;
		}
		
	}





}
