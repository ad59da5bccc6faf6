/*
 * Drives the main menu's clickable text options, its music player and the background fire effects.
 * The first Update calls DoStart, which shuffles the music list, reads the screen mode, resolution
 * and volume, and records each option's rest position. Each later Update slides the music player
 * in or out, restarts music that has stopped, fades the fire sound against the music state and
 * handles hovering and clicks on the options. Clicks go to ActivateButton, which loads scenes,
 * pans the menu through pixelLerp, cycles volume or song, or quits. FadeOutFire runs when a scene
 * load begins and takes over the fire sound from Update.
 */
using System;
using System.Collections;
using UnityEngine;

public class mainMenu_choices : MonoBehaviour
{
	/// <summary>
	/// Fisher–Yates shuffle of loops in place: walking last down from the end, each slot swaps with
	/// a random index in 0..last. For 3 loops, slot 2 swaps with one of 0–2, then slot 1 with 0 or
	/// 1.
	/// </summary>
	private void RandomizeLoops()
	{
		int last = loops.Length;
		// Reseeds Unity's shared random generator from the current millisecond, so the song order
		// differs between runs.
		UnityEngine.Random.InitState(DateTime.Now.Millisecond);
		while (last > 1)
		{
			last--;
			int swapIndex = UnityEngine.Random.Range(0, last + 1);
			GameObject swapped = loops[swapIndex];
			loops[swapIndex] = loops[last];
			loops[last] = swapped;
		}
	}

	private void Awake()
	{
		this.inst = this;
		this.playing = true;
		this.selfAudio = base.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Runs once, from the first Update rather than Start, so the options' text and positions are
	/// read at that point.
	/// </summary>
	private void DoStart()
	{
		this.currentVolChoice = PlayerPrefs.GetInt("volume", 4);
		loadingScreen.maxVolume = fgm.GetMasterVolume();
		PlayerPrefs.SetFloat("volumeActual", this.volumeChoices[this.currentVolChoice]);
		this.currentScreenChoice = Screen.fullScreen;
		this.RandomizeLoops();
		this.selfAudio.clip = Resources.Load<AudioClip>("Music/" + this.loops[this.currentSong].name);
		this.currentSong = 0;
		this.playing = true;
		if (this.currentScreenChoice)
		{
			this.choices[8].text = "FULLSCREEN";
		}
		else
		{
			this.choices[8].text = "WINDOWED";
		}
		this.choices[9].text = this.loops[this.currentSong].name;
		// Shows the entry whose width matches the current screen width; if several match, the last
		// one wins, and if none does, the label and index stay as they were.
		for (int i = 0; i < this.widths.Length; i++)
		{
			if (this.widths[i] == Screen.width)
			{
				this.currentResChoice = i;
				this.choices[4].text = this.widths[i].ToString() + "x" + this.heights[i].ToString();
			}
		}
		// Selects the first non-zero index whose volume is above the listener's current volume;
		// with choices {0, 0.25, 0.5} and volume 0.3, index 2 (0.5) is chosen. If none is higher,
		// the saved index is kept.
		for (int j = 0; j < this.volumeChoices.Length; j++)
		{
			if (this.volumeChoices[j] > AudioListener.volume && j != 0)
			{
				this.currentVolChoice = j;
				break;
			}
		}
		this.choices[5].text = "VOLUME: " + this.volumeChoices[this.currentVolChoice].ToString();
		AudioListener.volume = this.volumeChoices[this.currentVolChoice];
		loadingScreen.maxVolume = AudioListener.volume;
		// Rest positions for hover offsets; Update indexes this array, so it must exist before
		// hovering is checked.
		this.choiceHomes = new Vector2[this.choices.Length];
		for (int k = 0; k < this.choices.Length; k++)
		{
			this.choiceHomes[k] = this.choices[k].transform.localPosition;
		}
	}

	private void Update()
	{
		// A zero home acts as "not yet recorded": on the first frame the player's layout position
		// is stored and the player is moved 10050 units left, off screen.
		if (this.musicPlayerHome == Vector3.zero)
		{
			this.musicPlayerHome = this.musicPlayerObject.transform.localPosition;
			this.musicPlayerObject.transform.localPosition += new Vector3(-10050f, 0f, 0f);
		}
		if (!titleDisplayNew.showing)
		{
			// Moves a tenth of the remaining distance per unit of deltaTime (about a sixth per
			// frame at 60 fps), so the player eases in while the title is hidden and out while it
			// shows.
			this.musicPlayerObject.transform.localPosition = Vector3.Lerp(this.musicPlayerObject.transform.localPosition, this.musicPlayerHome, Time.deltaTime * 10f);
		}
		else
		{
			this.musicPlayerObject.transform.localPosition = Vector3.Lerp(this.musicPlayerObject.transform.localPosition, this.musicPlayerHome + new Vector3(-10050f, 0f, 0f), Time.deltaTime * 10f);
		}
		for (int i = 0; i < this.loops.Length; i++)
		{
			if (i == this.currentSong)
			{
				this.choices[9].text = this.loops[i].gameObject.name;
			}
		}
		// When the clip has ended or never started, it reloads the clip for currentSong and plays
		// it, wrapping the index to 0 if it has run past the end.
		if (!this.selfAudio.isPlaying && this.loops[0].activeInHierarchy)
		{
			if (this.currentSong >= this.loops.Length)
			{
				this.currentSong = 0;
			}
			this.selfAudio.clip = Resources.Load<AudioClip>("Music/" + this.loops[this.currentSong].name);
			this.selfAudio.Play();
		}
		if (!this.cc)
		{
			this.DoStart();
			this.cc = true;
		}
		// Fire particles are blocked while music plays; the fire sound fades out at one unit per
		// second during music and rises to 0.3 while paused, unless FadeOutFire has taken over.
		this.fireOne.blockParticles = this.playing;
		this.fireTwo.blockParticles = this.playing;
		this.fireThree.blockParticles = this.playing;
		if (!this.firefade)
		{
			if (this.playing)
			{
				this.fireSound.volume = this.fireSound.volume - Time.deltaTime;
				if (this.fireSound.volume < 0f)
				{
					this.fireSound.volume = 0f;
				}
			}
			else
			{
				this.fireSound.volume = this.fireSound.volume + Time.deltaTime;
				if (this.fireSound.volume > 0.3f)
				{
					this.fireSound.volume = 0.3f;
				}
			}
		}
		// The mouse position is converted to world space and rounded so collider hits line up with
		// the pixel grid.
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		mousePos = tools.RoundVector(mousePos, 0f);
		bool flag = false;
		for (int j = 0; j < this.choices.Length; j++)
		{
			if (this.choices[j].GetComponent<Collider2D>().OverlapPoint(mousePos) && !flag)
			{
				this.choices[j].color = this.highlightColor;
				// A hovered option rises one unit and its matchParentText child drops to -2,
				// widening the offset between them; unhovered active options go back to the rest
				// position and -1.
				this.choices[j].transform.localPosition = this.choiceHomes[j] + new Vector2(0f, 1f);
				this.choices[j].GetComponentInChildren<matchParentText>().transform.localPosition = new Vector3(0f, -2f, 1f);
				if (FInput.GetMouseButtonDown(0))
				{
					this.ActivateButton(j, false);
				}
				if (FInput.GetMouseButtonDown(1))
				{
					this.ActivateButton(j, true);
				}
			}
			else if (this.choices[j].gameObject.activeSelf)
			{
				this.choices[j].color = this.regularColor;
				this.choices[j].transform.localPosition = this.choiceHomes[j];
				this.choices[j].GetComponentInChildren<matchParentText>().transform.localPosition = new Vector3(0f, -1f, 1f);
			}
		}
	}

	/// <summary>
	/// Sets firefade for good, so Update stops changing the fire volume, then lowers it three units
	/// per second; from 0.3 it reaches zero in about a tenth of a second.
	/// </summary>
	public IEnumerator FadeOutFire()
	{
		this.firefade = true;
		float v = this.fireSound.volume;
		while (v > 0f)
		{
			v -= Time.deltaTime * 3f;
			this.fireSound.volume = v;
			yield return true;
		}
		yield break;
	}

	/// <summary>
	/// A right click (right true) steps the volume or song backward and ignores other options; a
	/// left click acts on every handled index. Volume picked with option 5 takes effect and is
	/// saved only through option 6.
	/// </summary>
	public void ActivateButton(int i, bool right)
	{
		if (right)
		{
			switch (i)
			{
			case 5:
				this.currentVolChoice--;
				if (this.currentVolChoice < 0)
				{
					this.currentVolChoice = this.volumeChoices.Length - 1;
				}
				this.choices[5].text = "VOLUME: " + this.volumeChoices[this.currentVolChoice].ToString();
				break;
			case 9:
				this.currentSong--;
				// Wraps backward: from song 0 it goes to the last loop.
				if (this.currentSong < 0)
				{
					this.currentSong = this.loops.Length - 1;
				}
				if (this.playing)
				{
					this.selfAudio.clip = Resources.Load<AudioClip>("Music/" + this.loops[this.currentSong].name);
					this.selfAudio.Play();
				}
				this.choices[9].text = this.loops[this.currentSong].gameObject.name;
				break;
			}
			return;
		}
		switch (i)
		{
		case 0:
			loadingScreen.LoadLevel(-1, "saveScreen", 0, true, false);
			base.StartCoroutine(this.FadeOutFire());
			break;
		case 1:
			loadingScreen.LoadLevel(-1, "tutorial", 0, true, false);
			base.StartCoroutine(this.FadeOutFire());
			break;
		case 2:
			// Options 2, 3, 7, 11, 13 and 15 pan the menu by setting a global pixelLerp target: x
			// = -400, -200, 0 or 200.
			base.GetComponent<pixelLerp>().SetGlobalTarget(new Vector2(-400f, 0f));
			break;
		case 3:
			base.GetComponent<pixelLerp>().SetGlobalTarget(new Vector2(-200f, 0f));
			break;
		case 5:
			this.currentVolChoice++;
			if (this.currentVolChoice >= this.volumeChoices.Length)
			{
				this.currentVolChoice = 0;
			}
			this.choices[5].text = "VOLUME: " + this.volumeChoices[this.currentVolChoice].ToString();
			break;
		case 6:
			AudioListener.volume = this.volumeChoices[this.currentVolChoice];
			loadingScreen.maxVolume = AudioListener.volume;
			PlayerPrefs.SetInt("volume", this.currentVolChoice);
			break;
		case 7:
			base.GetComponent<pixelLerp>().SetGlobalTarget(new Vector2(0f, 0f));
			break;
		case 9:
			this.currentSong++;
			if (this.currentSong >= this.loops.Length)
			{
				this.currentSong = 0;
			}
			if (this.playing)
			{
				this.selfAudio.clip = Resources.Load<AudioClip>("Music/" + this.loops[this.currentSong].name);
				this.selfAudio.Play();
			}
			this.choices[9].text = this.loops[this.currentSong].gameObject.name;
			break;
		case 10:
			// Toggles the music; the label shows the action the next click will do.
			if (this.playing)
			{
				this.selfAudio.Pause();
				this.playing = false;
				this.choices[10].text = "PLAY";
			}
			else
			{
				this.selfAudio.Play();
				this.playing = true;
				this.choices[10].text = "PAUSE";
			}
			break;
		case 11:
			base.GetComponent<pixelLerp>().SetGlobalTarget(new Vector2(0f, 0f));
			break;
		case 12:
			Application.Quit();
			break;
		case 13:
			base.GetComponent<pixelLerp>().SetGlobalTarget(new Vector2(200f, 0f));
			break;
		case 14:
			loadingScreen.LoadLevel(-1, "networkBattle", 0, true, false);
			base.StartCoroutine(this.FadeOutFire());
			break;
		case 15:
			base.GetComponent<pixelLerp>().SetGlobalTarget(new Vector2(0f, 0f));
			break;
		case 16:
			loadingScreen.LoadLevel(-1, "showcaseScreen", 0, true, false);
			break;
		case 18:
			loadingScreen.LoadLevel(-1, "challengeScreen", 0, true, false);
			break;
		}
	}

	/// <summary>
	/// Indices used here: 4 resolution, 5 volume, 8 screen mode, 9 song name, 10 play or pause.
	/// </summary>
	public TextMesh[] choices;

	private Vector2[] choiceHomes;

	public particleSystem2D fireOne;

	public particleSystem2D fireTwo;

	public particleSystem2D fireThree;

	public int[] widths;

	public int[] heights;

	private int currentResChoice;

	private bool currentScreenChoice;

	public float[] volumeChoices;

	private int currentVolChoice;

	/// <summary>
	/// Each loop's name is used to load a clip from Resources/Music.
	/// </summary>
	public GameObject[] loops;

	private int currentSong;

	private bool playing;

	public AudioSource fireSound;

	private AudioSource selfAudio;

	private bool cc;

	public Color highlightColor;

	public Color regularColor;

	public Color clickColor;

	public mainMenu_choices inst;

	public GameObject musicPlayerObject;

	private bool firefade;

	private Vector3 musicPlayerHome = Vector3.zero;
}
