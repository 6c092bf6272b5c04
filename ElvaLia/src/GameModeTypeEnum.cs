/*
 * Integer ids for game mode types, kept as constants on a ScriptableEnum subclass.
 */
namespace ElvaLia
{
	public class GameModeTypeEnum : ScriptableEnum<GameModeTypeEnum>
	{
		public const int None = 0;
        public const int Splash = 1;
		public const int Map = 2;
		public const int Gameplay = 3;
        public const int GameplayInfinite = 4;
    }
}
