/*
 * Game mode that keeps GameplayGameMode behaviour as is; both overrides only call the base
 * methods.
 */
using UnityEngine;

namespace ElvaLia
{
    public class GameplayInfiniteGameMode : GameplayGameMode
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
