/*
 * Integer tutorial kinds stored in TutorialData.Type: 0 for UI, 1 for Game.
 */
using ElvaLia;

namespace Eltanix.TutorialSystem
{
    public class TutorialType : ScriptableEnum<TutorialType>
    {
        public const int UI = 0;

        public const int Game = 1;

    }
}
