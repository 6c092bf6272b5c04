using ElvaLia;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rules that saving settings and the profile rest on (J28, J30).
	/// </summary>
	public class SerializationTests
	{
		[Fact]
		public void GameSettingsReadTheWrappedFormAndTakeAMissingKeyAsOff()
		{
			GameSettings read = new GameSettings().Deserialize("{\"game_settings\":{\"msc\":true,\"snd\":true}}");

			Assert.True(read.MusicEnabled);
			Assert.True(read.SoundEnabled);
			Assert.False(read.NotificationsEnabled);
			Assert.False(read.ChildMode);
		}

		[Fact]
		public void GameSettingsFromEmptyInputOrAnEmptySectionAreNull()
		{
			Assert.Null(new GameSettings().Deserialize(""));
			Assert.Null(new GameSettings().Deserialize("{\"game_settings\":{}}"));
		}
	}
}
