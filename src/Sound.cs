using System.IO;
using System.Media;

namespace FenveVo
{
	/// <summary>
	/// A wave sound (from an embedded resource) that plays without waiting.
	/// </summary>
	public class Sound
	{
		private SoundPlayer player;

		public Sound(Stream wav)
		{
			player = new SoundPlayer(wav);
		}

		public void Play()
		{
			player.Play();
		}
	}
}
