/*
 * Game mode that uses the base GameMode flow unchanged; both overrides only call the base methods.
 */
using UnityEngine;

namespace ElvaLia
{
    public class MapGameMode : GameMode
    {
        public override void StartGameMode()
        {
            base.StartGameMode();
        }

        public override void FinishGameMode()
        {
            base.FinishGameMode();
        }
    }
}
