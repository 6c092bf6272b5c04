/*
 * LOD manager that also releases unused assets on a timer while the LOD process is running.
 * StartLODProcess starts a coroutine that adds frame time to a counter. Each time the counter
 * reaches TimeBetweenUnloads, the coroutine waits for Resources.UnloadUnusedAssets and resets the
 * counter. Init stops every coroutine on this behaviour before reinitialising.
 */
using UnityEngine;
using System.Collections;

namespace Eltanix
{
	public class Ben10LODManager : ElvaLia.RunnerLODManager
    {
        #region PROTECTED VARS
        /// <summary>
        /// Seconds counted since the last unload. It is not reset when the process restarts, so
        /// leftover time carries over.
        /// </summary>
        protected float CurrentTimeFromLastUnload;
        #endregion

        #region PUBLIC VARS
        /// <summary>
        /// Threshold in seconds. With 15, an unload starts on the first frame the counter reaches
        /// 15 or more.
        /// </summary>
        public float TimeBetweenUnloads = 15f;
        #endregion

        #region BASE METHODS

        public override void Init(bool forceInit = false)
        {
            // Stops a running clean loop so a reinitialised manager does not keep an older one.
            this.StopAllCoroutines();

            base.Init();
        }

        /// <summary>
        /// Empty override, so the base OnEnable logic does not run for this manager.
        /// </summary>
        protected override void OnEnable()
        {
        }

        public override void StartLODProcess()
        {
            base.StartLODProcess();

            this.StartCoroutine(CleanProcess());
        }

        public override void FinishLODProcess()
        {
            base.FinishLODProcess();
        }
        #endregion

        #region CUSTOM METHODS

        // CLEAN PROCESS

        protected virtual IEnumerator CleanProcess()
        {
            // The loop ends on the first check after IsStarted becomes false.
            while(IsStarted)
            {
                CurrentTimeFromLastUnload += Time.deltaTime;
                if(CurrentTimeFromLastUnload >= TimeBetweenUnloads)
                {
                    // Yielding the async operation suspends the loop until unloading completes.
                    // Frame time is not accumulated meanwhile.
                    yield return Resources.UnloadUnusedAssets();
                    CurrentTimeFromLastUnload = 0f;
                }
                yield return new WaitForEndOfFrame();
            }            
        }
        #endregion


    }
}
