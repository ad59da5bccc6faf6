// Stand-in for UnityEngine.Video.VideoPlayer: shows no video, only keeps whether it is playing.
namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
