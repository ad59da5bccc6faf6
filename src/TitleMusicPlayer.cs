/*
 * Plays a looping title-screen playlist from Resources/Music with pause, play, back and forward
 * buttons. A single coroutine loads each track asynchronously, plays it and waits until it ends or
 * is skipped, then advances index with wraparound. Update only shifts index and raises skipOut,
 * which the coroutine reads so it restarts on the chosen track, unpaused, without advancing again.
 * The first track starts paused until UnPause or the play button clears the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleMusicPlayer : MonoBehaviour {
	[System.Serializable]
	public class TitleFilePair{
		public string title;
		public string filename;
		public float volume=1;
	}

	public menuButton pauseBtn, playBtn, backBtn, fwdBtn;
	public TextMesh songTitle;
	public TitleFilePair[] songs;
	public static TitleMusicPlayer inst;
	public int index=-1;

	private bool paused = false;
	private bool skipOut = false;


	public void UnPause(){
		paused=false;
	}

	void Start(){
		DoStart();
		inst = this;
	}

	public void DoStart(){
		StartCoroutine(MusicRtn());
	}

	//runs a coroutine for playing the current track
	IEnumerator MusicRtn(){
		AudioSource aud=GetComponent<AudioSource>();
		index=-1;
		paused=true;

		while(true){
			if(!skipOut){
				index++;
			}
			else{
				paused=false;
			}
			// index wraps both ways: with three songs, forward from 2 gives 3 and becomes 0, and
			// back from 0 gives -1 and becomes 2.
			skipOut = false;
			if(index>=songs.Length){
				index=0;
			}
			if(index<0){
				index=songs.Length-1;
			}
			songTitle.text=songs[index].title;
			ResourceRequest rr = Resources.LoadAsync<AudioClip>("Music/"+songs[index].filename);

			yield return 1;
			while(rr.progress<1){
				yield return 1;
				yield return 1;
			}
			yield return 1;
			AudioClip ac = rr.asset as AudioClip;
			// A clip that fails to load is skipped; skipOut is already false, so the next pass
			// moves on to the following song.
			if(ac==null){
				continue;
			}
			aud.volume=songs[index].volume;
			aud.Stop ();
			aud.clip = ac;
			aud.Play ();
			if(paused){
				aud.Pause ();
			}

			yield return 1;
			while(aud.isPlaying || paused){
				if(!skipOut){
					yield return 1;
				}
				if(pauseBtn.ClickOff()){
					paused=true;
					StartCoroutine(tools.FlickerButton(playBtn));
				}
				else if(playBtn.ClickOff ()){
					paused=false;
					StartCoroutine(tools.FlickerButton(pauseBtn));
					if(paused || !aud.isPlaying){
						aud.Play ();
					}
				}
				if(paused){
					aud.Pause ();
					pauseBtn.ResetState();
					pauseBtn.gameObject.SetActive(false);
					playBtn.gameObject.SetActive(true);
				}
				else{
					playBtn.ResetState();
					playBtn.gameObject.SetActive(false);
					pauseBtn.gameObject.SetActive(true);
				}

				if(skipOut){
					break;
				}
			}
			if(!skipOut){
				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	void Update () {
		if(fwdBtn.ClickOff()){
			index++;
			skipOut=true;
		}
		else if(backBtn.ClickOff ()){
			index--;
			skipOut=true;
		}
	}
}
