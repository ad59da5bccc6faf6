/*
 * Waits briefly, then fades the title music in from a low volume. It holds the volume at 0.25
 * while the title menu is on screen 0. After that it fades out and hands playback back to the
 * title music player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleMenu_Music : MonoBehaviour
{
	private AudioSource aud;

	private void Start()
	{
		aud = GetComponent<AudioSource>();
		StartCoroutine(Rtn());
	}

	private IEnumerator Rtn()
	{
		yield return new WaitForSeconds(0.3f);
		aud.volume = 0.02f;
		aud.Play();
		//lerp
		yield return new WaitForSeconds(0.6f);
		while(aud.volume < 0.28f)
		{
			yield return 1;
			// At 0.01 per second, going from 0.02 to 0.28 takes about 26 seconds unless screen 0
			// is left first.
			aud.volume += Time.deltaTime * 0.01f;
			if(TitleMenu.inst.current != 0)
				break;
		}

		//when we leave the current screen, fade out
		while(TitleMenu.inst.current == 0)
		{
			aud.volume = 0.25f;
			yield return 1;
		}

		while(aud.volume > 0)
		{
			yield return 1;
			aud.volume -= Time.deltaTime * 0.3f;
		}

		aud.volume = 0;

		//restart the title music player
		TitleMusicPlayer.inst.UnPause();
		TitleMusicPlayer.inst.index = -1;
	}
}
