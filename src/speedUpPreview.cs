using UnityEngine;

public class SpeedUpPreview : MonoBehaviour
{
	public AudioSource music;

	public float startFrom;

	public introCutscene cutscene;

	public float scale = 1f;

	private void Awake()
	{
		// Music pitch follows the time scale so the audio stays in step with the sped-up cutscene.
		if (scale != 1f)
		{
			music.pitch = scale;
			Time.timeScale = scale;
		}
		// The cutscene timer and the music jump to the same offset in seconds.
		if (startFrom > 0f)
		{
			cutscene.timer = startFrom;
			music.time = startFrom;
		}
	}
}
