using System.IO;

namespace FenveVo
{
	public class Sound
	{
		public Sound(Stream wav) { }
		public void Play() { }
	}
}
