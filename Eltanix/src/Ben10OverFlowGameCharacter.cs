/*
 * Overflow's water effect plays both arm particle systems together and can stop them after a set
 * time.
 */
using UnityEngine;

namespace Eltanix 
{
	public class Ben10OverFlowGameCharacter : Ben10GameCharacter 
	{
		public ParticleSystem LeftArmsWater;
		public ParticleSystem RightArmsWater;


		public void PlayWaterEffect(float duration=-1){
			if(LeftArmsWater!=null && RightArmsWater!=null){

				LeftArmsWater.gameObject.SetActive(true);
				RightArmsWater.gameObject.SetActive(true);
				
				LeftArmsWater.Play();
				RightArmsWater.Play();

				// The default -1, or any value of zero or less, leaves the water playing until
				// StopParticles is called. Nothing plays unless both systems are assigned.
				if(duration>0){
					Invoke("StopParticles", duration);
				}
			}
		}

		public void StopParticles(){
			LeftArmsWater.Stop();
			RightArmsWater.Stop();
		}

	}
}
